/*
 * Runs in-game UI: it shows the train chosen in the menu, runs a first-level tutorial, and handles
 * pause, resume, restart and returning to the menu. The static isNext flag tells MainMenu to
 * reopen the level panel, and isSound records whether sound was enabled so that pause and resume
 * leave a muted player muted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class UIManagers : MonoBehaviour
{
    public GameObject pausePanal;
    public GameObject InsPanal, HUD;
    /// <summary>
    /// Static so the flags outlive scene loads and MainMenu can read isNext.
    /// </summary>
    public static bool isNext, isSound;
    public AudioSource wistle;
    public List<Course> trains;
    [Serializable]
    public class Course
    {
        public List<GameObject> box;
    }
    void Awake()
    {
        for (int i = 0; i < 6; i++)
        {
            // Shows the six boxes of the train saved as "train" by MainMenu.lvls. The stored index
            // has to be within trains, and that entry needs at least six boxes.
            trains[PlayerPrefs.GetInt("train")].box[i].SetActive(true);
        }
        // The tutorial runs on level 1 only while "Ins" is 0. It shows the first step and freezes
        // time until the steps are tapped through or skipped.
        if (MainMenu.lvl == 1)
        {
            if (PlayerPrefs.GetInt("Ins") == 0)
            {
                InsPanal.SetActive(true);
                InsBtns[0].SetActive(true);
                HUD.SetActive(true);
                Time.timeScale = 0;
            }
        }
    }
    void DES()
    {


    }
    int InsCount;
    void Start()
    {
        InsCount = 0;
        isNext = false;
        // A "sound" value of 1 means muted, so isSound is false in that case.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            isSound = false;
        }
        else
        {
            isSound = true;
        }
    }
    void Update()
    {
    }
    public void Pause()
    {
        // Touches the listener only when sound was enabled, so resume does not unmute a player who
        // muted in the menu.
        if (isSound == true)
        {
            AudioListener.pause = true;
        }
        pausePanal.SetActive(true);
        int inAppBills = PlayerPrefs.GetInt("removeads");
        Time.timeScale = 0;

        UIData._Instance.ShowAd();
    }

    public void resume()
    {
        if (isSound == true)
        {
            AudioListener.pause = false;
        }
        pausePanal.SetActive(false);
        Time.timeScale = 1;
    }
    public void Restart()
    {
        if (isSound == true)
        {
            AudioListener.pause = false;
        }
            // timeScale is reset before the reload, since the Timer's freeze or a pause would
            // otherwise carry into the new scene.
            Time.timeScale = 1;
            Application.LoadLevel(Application.loadedLevel);
    }
    public void MainMenu_()
    {
        Application.LoadLevel(0);
        Time.timeScale = 1;
        UIData._Instance.ShowAd();
    }
    public void Next()
    {
        // MainMenu.Awake reads this after scene 1 loads and opens its level panel.
        isNext = true;
        Application.LoadLevel(1);
    }
    public void fnc_wistle()
    {
        if (wistle.isPlaying == false)
        {
            wistle.Play();
        }
    }
    public void OK()
    {
        InsPanal.SetActive(false);
    }
    public List<GameObject> InsBtns;
    /// <summary>
    /// Hides the tapped step and shows the next one. With three steps, the first tap shows step 1,
    /// the second shows step 2, and the third makes InsCount equal 3, which resumes time and hides
    /// the panel and the HUD.
    /// </summary>
    public void tapIns()
    {
        EventSystem.current.currentSelectedGameObject.SetActive(false);
        InsCount++;
        if (InsCount < InsBtns.Count)
        {
            InsBtns[InsCount].SetActive(true);
        }
        if (InsCount == InsBtns.Count)
        {
            Time.timeScale = 1;
            InsPanal.SetActive(false);
            HUD.SetActive(false);
        }
    }
    public void SkipIns()
    {
        InsPanal.SetActive(false);
        Time.timeScale = 1;
    }
    public void SkipGpIns()
    {
        EventSystem.current.currentSelectedGameObject.SetActive(false);
        InsPanal.SetActive(false);
        Time.timeScale = 1;
    }
    public void HUD_Dis()
    {
        EventSystem.current.currentSelectedGameObject.SetActive(false);
        InsPanal.SetActive(false);
        Time.timeScale = 1;
        HUD.SetActive(false);
    }
    public void bikeattack()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvivo.motoattackrace.free");
    }

    public void car()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvivo.fastcarracing.game");
    }
}
