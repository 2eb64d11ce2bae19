/*
 * Counts down a per-level time limit chosen from MainMenu.lvl, shows it as minutes and seconds,
 * and when it reaches zero shows the level-over panel once and freezes the game by setting
 * Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    private float total_time;
    public Text txt_time;
    public GameObject lvlOverPanal;
    /// <summary>
    /// Guards the panel and the freeze so they fire only once.
    /// </summary>
    bool lvlover;
    // Start is called before the first frame update
    void Start()
    {
        lvlover = false;
        if (MainMenu.lvl == 1)
        {
            total_time = 100;
        }
        else if (MainMenu.lvl == 2)
        {
            total_time = 130;
        }
        else if (MainMenu.lvl == 3)
        {
            total_time = 160;
        }
        else if (MainMenu.lvl == 4)
        {
            total_time = 130;
        }
        else if (MainMenu.lvl == 5)
        {
            total_time = 178;
        }
        else if (MainMenu.lvl == 6)
        {
            total_time = 190;
        }
        else if (MainMenu.lvl == 7)
        {
            total_time = 120;
        }
        else if (MainMenu.lvl == 8)
        {
            total_time = 125;
        }
        else if (MainMenu.lvl == 9)
        {
            total_time = 100;
        }
        else if (MainMenu.lvl == 10)
        {
            total_time = 150;
        }
        else
        {
            total_time = 1150;
        }
    }
    private void LateUpdate()
    {
        // Stops subtracting once the value is below zero, so it ends at most one frame's delta
        // under zero.
        if (total_time >= 0)
        {
            total_time -= Time.deltaTime;
        }
        // The value is cut to whole seconds before splitting. For example, 130.7 becomes 130 and
        // shows "2:10". A slightly negative value truncates to 0 and shows "0:00".
        txt_time.text = string.Format("{0}:{1:00}", (int)total_time / 60, (int)total_time % 60);

        if (total_time <= 0 && !lvlover)
        {
            lvlover = true;
 
            lvlOverPanal.SetActive(true);
            Time.timeScale = 0;
        }
    }
}
