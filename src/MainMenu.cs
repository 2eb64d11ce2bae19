/*
 * Drives the front-end menu of a train game: panel switching, level unlocking and loading, train
 * browsing and buying with coins, and the sound toggle. Progress lives in PlayerPrefs under "lvl",
 * "coins", "sound", "train" and one "train_" key per train index, and the gameplay scene reads
 * "train" back. The static lvl field passes the chosen level to Timer in the loaded scene, and
 * UIManagers.isNext, set before returning here, makes Awake open the level panel directly. The
 * train viewer keeps a private index that Next, previous, Select and lvls all share, and Next and
 * previous call lerp_cam to move the camera between trains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Chosen level number, static so that it survives the scene load and can be read by Timer.
    /// </summary>
    public static int lvl;
    /// <summary>
    /// Panels addressed by fixed position, so the inspector order decides which panel each index
    /// opens.
    /// </summary>
    public List<GameObject> Panals;
    int i;
    public Sprite soundOn, soundOff;
    public Button btnSound;
    public GameObject btnContainer;
    /// <summary>
    /// Position of the train shown in the viewer, kept between 0 and 5 by Next and previous.
    /// </summary>
    int index;
    public GameObject next, previouse, btn_Go;
    public List<Course> trains;
    public Button btn_select;
    public Text coins;
    public GameObject inAppPanal, AddCoinGa, AddCoinGaCall, CarCall, Leve;
    public List<Text> txts;
    void Awake()
    {

        Time.timeScale = 1;
        // Unlocks every level button up to the saved "lvl" value, inclusive. The container needs
        // at least that many children plus one, or GetChild throws.
        for (int i = 0; i <= PlayerPrefs.GetInt("lvl"); i++)
        {
            btnContainer.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }

        // The first ten level buttons are unlocked whatever the saved progress is, so the
        // container needs at least ten children.
        for (int i = 0; i <= 9; i++)
        {
            btnContainer.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }

        // Clears the shared camera flag so the menu does not start with a camera move still
        // pending.
        lerp_cam.isLerp = false;
        coins.text = PlayerPrefs.GetInt("coins").ToString();
        // Set by UIManagers.Next before it loads this scene, so the player comes back straight to
        // the level panel.
        if (UIManagers.isNext == true)
        {

            foreach (var item in Panals)
            {
                item.SetActive(false);
            }
            Panals[3].SetActive(true);
        }
        // A saved "sound" value of 1 means muted; the listener pause and the button sprite are
        // brought in line with it on every load.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            btnSound.image.sprite = soundOff;
            AudioListener.pause = true;

        }
        else
        {
            btnSound.image.sprite = soundOn;
            AudioListener.pause = false;
        }
    }
    void Start()
    {
        i = 0;
        index = 0;

        // Fills the info texts with the first train's data so the panel matches the train shown at
        // start.
        if (index == 0)
        {
            txts[0].text = "High Duty";
            txts[1].text = "Normal";
            txts[2].text = "25%";
            txts[3].text = "Free";
        }
    }
    void Update()
    {
        if (Panals[0].activeSelf)
        {
            Input.GetKeyDown(KeyCode.Escape);
        }
    }
    /// <summary>
    /// Allows any level up to one past the saved progress. For example, with "lvl" at 3, level 4
    /// loads but level 5 shows the Leve panel. Panals[5] is shown and the scene loads three seconds
    /// later by name through Invoke.
    /// </summary>
    public void lvlSelection(int i)
    {
        print(PlayerPrefs.GetInt("lvl"));
        if (i <= PlayerPrefs.GetInt("lvl") + 1)
        {
            lvl = i;
            Panals[5].SetActive(true);
            Invoke("loadLevel", 3);

            UIData._Instance.ShowAd();
        }
        else
        {
            Leve.SetActive(true);
        }
    }
    public void Play()
    {
        Panals[0].SetActive(false);
        Panals[1].SetActive(true);
    }
    /// <summary>
    /// Picks the scene by adding an offset to the current scene index, and the offset grows with
    /// the level band: levels below 4 add 1, 4 and 5 add 2, 6 to 8 add 3, and 9 or more add 4. For
    /// example, lvl 7 loads loadedLevel + 3.
    /// </summary>
    public void loadLevel()
    {
        if (lvl < 4)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (lvl >= 4 && lvl < 6)
        {
            Application.LoadLevel(Application.loadedLevel + 2);
        }
        else if (lvl >= 6 && lvl < 9)
        {
            Application.LoadLevel(Application.loadedLevel + 3);
        }
        else if (lvl >= 9)
        {
            Application.LoadLevel(Application.loadedLevel + 4);
        }
    }
    /// <summary>
    /// The listener pause is toggled on its own, while the saved flag and the sprite follow the
    /// stored value, so the two stay matched only because Awake synced them at load.
    /// </summary>
    public void soundSwitch()
    {
        AudioListener.pause = !AudioListener.pause;
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            btnSound.image.sprite = soundOff;
            PlayerPrefs.SetInt("sound", 1);

        }
        else
        {
            btnSound.image.sprite = soundOn;
            PlayerPrefs.SetInt("sound", 0);
        }
    }
    public void Quit()
    {
        Panals[6].SetActive(true);
    }
    public void yes()
    {
        Application.Quit();
    }
    public void No()
    {
        Panals[6].SetActive(false);
    }
    public void Back_1()
    {
        Panals[1].SetActive(false);
        Panals[0].SetActive(true);
    }
    public void trainSlection()
    {
        // Needs an object tagged "Control" that carries lerp_cam, which moves the camera to its next
        // target. Without it, this line throws.
        GameObject.FindGameObjectWithTag("Control").GetComponent<lerp_cam>().CamControl();
        Panals[0].SetActive(false);
        Panals[1].SetActive(true);
        UIData._Instance.ShowAd();
    }
    public void Next()
    {
        // Hides all six boxes of the current train and shows the six of the next one. This needs
        // six entries in trains, each with at least six boxes. At index 5 nothing changes.
        if (index < 5)
        {
            for (int i = 0; i < 6; i++)
            {
                trains[index].box[i].SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                trains[index + 1].box[i].SetActive(true);

            }

            index++;
        }


        // Go is offered only for a train whose "train_" flag was set to 1 by Select.
        if (PlayerPrefs.GetInt("train_" + index) == 1)
            {
                btn_Go.SetActive(true);
            }
            else
            {
                btn_Go.SetActive(false);
            }


            // Panals[2] is shown for one second, and the Invoke of Dim below then swaps back to
            // Panals[1].
            Panals[2].SetActive(true);
        Panals[1].SetActive(false);


        if (index == 0)
        {
            txts[0].text = "High Duty";
            txts[1].text = "Normal";
            txts[2].text = "25%";
            txts[3].text = "Free";
        }
        else if (index == 1)
        {
            txts[0].text = "High Duty Green";
            txts[1].text = "Basic";
            txts[2].text = "35%";
            txts[3].text = "5,000$";
        }
        else if (index == 2)
        {
            txts[0].text = "High Duty Blue";
            txts[1].text = "Intermediate";
            txts[2].text = "50%";
            txts[3].text = "10,000$";
        }

        else if (index == 3)
        {
            txts[0].text = "Bullet Yellow";
            txts[1].text = "Basic";
            txts[2].text = "30%";
            txts[3].text = "15,000$";
        }
        else if (index == 4)
        {
            txts[0].text = "Bullet Green";
            txts[1].text = "Intermediate";
            txts[2].text = "65%";
            txts[3].text = "20,000$";
        }
        else if (index == 5)
        {
            txts[0].text = "Bullet Blue";
            txts[1].text = "Ultra";
            txts[2].text = "75%";
            txts[3].text = "25,000$";
        }

        Invoke("Dim", 1);
        btn_select.interactable = true;

    }
    /// <summary>
    /// Saves the browsed train as "train" for UIManagers.Awake to read in the gameplay scene, then
    /// leaves only the level panel open.
    /// </summary>
    public void lvls()
    {
        PlayerPrefs.SetInt("train", index);
        foreach (var item in Panals)
        {
            item.SetActive(false);
        }
        Panals[3].SetActive(true);
    }
    public void previous()
    {
        print(index);
        // Mirror of Next: moves one train back and stops at index 0.
        if (index >= 1)
        {

            for (int i = 0; i < 6; i++)
            {
                trains[index].box[i].SetActive(false);
            }
            for (int i = 0; i < 6; i++)
            {
                trains[index - 1].box[i].SetActive(true);

            }
            index--;

        }

        if (PlayerPrefs.GetInt("train_" + index) == 1)
        {
            btn_Go.SetActive(true);
        }
        else
        {
            btn_Go.SetActive(false);
        }


        Panals[2].SetActive(true);
        Panals[1].SetActive(false);



        if (index == 0)
        {
            txts[0].text = "High Duty";
            txts[1].text = "Normal";
            txts[2].text = "25%";
            txts[3].text = "Free";
        }
        else if (index == 1)
        {
            txts[0].text = "High Duty Green";
            txts[1].text = "Basic";
            txts[2].text = "35%";
            txts[3].text = "5,000$";
        }
        else if (index == 2)
        {
            txts[0].text = "High Duty Blue";
            txts[1].text = "Intermediate";
            txts[2].text = "50%";
            txts[3].text = "10,000$";
        }

        else if (index == 3)
        {
            txts[0].text = "Bullet Yellow";
            txts[1].text = "Basic";
            txts[2].text = "30%";
            txts[3].text = "15,000$";
        }
        else if (index == 4)
        {
            txts[0].text = "Bullet Green";
            txts[1].text = "Intermediate";
            txts[2].text = "65%";
            txts[3].text = "20,000$";
        }
        else if (index == 5)
        {
            txts[0].text = "Bullet Blue";
            txts[1].text = "Ultra";
            txts[2].text = "75%";
            txts[3].text = "25,000$";

        }
        Invoke("Dim", 1);

        // Train 0 is free, so Go is shown for it even when no "train_0" flag has been saved.
        if (index == 0)
        {
            btn_Go.SetActive(true);
            print("............");
        }

        btn_select.interactable = true;
    }


    /// <summary>
    /// The price equals index times 5000. For example, index 3 with 20000 coins saves "train_3" = 1
    /// and leaves 5000 coins. With too few coins, Panals[4] is shown instead. The clicked button is
    /// found through EventSystem's current selection, so this needs to run from a UI click.
    /// </summary>
    public void Select()
    {
        print("777777");
        if (index == 1)
        {
            if (PlayerPrefs.GetInt("coins") >= 5000)
            {
                PlayerPrefs.SetInt("train_" + index, 1);
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 5000);
                coins.text = PlayerPrefs.GetInt("coins").ToString();

                btn_Go.SetActive(true);

                CarCall.SetActive(true);
            }
            else
            {
                Panals[4].SetActive(true);
                Invoke("enoughPanal", 1f);
            }

        }
        if (index == 2)
        {
            if (PlayerPrefs.GetInt("coins") >= 10000)
            {
                PlayerPrefs.SetInt("train_" + index, 1);

                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 10000);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
                btn_Go.SetActive(true);
                CarCall.SetActive(true);
            }
            else
            {
                Panals[4].SetActive(true);
                Invoke("enoughPanal", 1f);
            }

        }
        if (index == 3)
        {
            if (PlayerPrefs.GetInt("coins") >= 15000)
            {
                PlayerPrefs.SetInt("train_" + index, 1);
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 15000);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
                btn_Go.SetActive(true);
                CarCall.SetActive(true);
            }
            else
            {
                Panals[4].SetActive(true);
                Invoke("enoughPanal", 1f);
            }
        }
        if (index == 4)
        {
            if (PlayerPrefs.GetInt("coins") >= 20000)
            {
                PlayerPrefs.SetInt("train_" + index, 1);
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 20000);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
                btn_Go.SetActive(true);
                CarCall.SetActive(true);
            }
            else
            {
                Panals[4].SetActive(true);
                Invoke("enoughPanal", 1f);
            }
        }
        if (index == 5)
        {
            if (PlayerPrefs.GetInt("coins") >= 25000)
            {
                PlayerPrefs.SetInt("train_" + index, 1);
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 25000);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
                btn_Go.SetActive(true);
                CarCall.SetActive(true);
            }
            else
            {
                Panals[4].SetActive(true);
                Invoke("enoughPanal", 1f);
            }
        }
        if (index == 6)
        {
            if (PlayerPrefs.GetInt("coins") >= 30000)
            {
                PlayerPrefs.SetInt("train_" + index, 1);
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().interactable = false;
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 30000);
                coins.text = PlayerPrefs.GetInt("coins").ToString();
                btn_Go.SetActive(true);
                CarCall.SetActive(true);
            }
            else
            {
                Panals[4].SetActive(true);
                Invoke("enoughPanal", 1f);
            }
        }
        // Runs on every call whatever the branch, and assigns the field with =, so any earlier Yes
        // handler on Panals[4] is replaced. Saying yes opens the coin offer from AddCoin.
        Panals[4].GetComponent<MyDelegate>().Yes = delegate ()
        {

            AddCoin();
        };
    }

    public void inAppDis()
    {
        // Hides whichever UI object was just clicked, so this is meant for button callbacks.
        EventSystem.current.currentSelectedGameObject.SetActive(false);
    }

    public void Back()
    {
        foreach (var item in Panals)
        {
            item.SetActive(false);
        }
        Panals[1].SetActive(true);
    }

    /// <summary>
    /// Shows the coin offer panel. Its Yes handler plays a video ad through UIData, and the
    /// callback passed in adds 500 coins and shows AddCoinGaCall. No is set to an empty handler, so
    /// any earlier one is cleared.
    /// </summary>
    public void AddCoin()
    {


        AddCoinGa.SetActive(true);
        AddCoinGa.GetComponent<MyDelegate>().Yes = delegate ()
        {
            UIData._Instance.ShowVideoAd(delegate
            {
                UIData._Instance.AddCoin(500);
                AddCoinGaCall.SetActive(true);
            });
           
        };

        AddCoinGa.GetComponent<MyDelegate>().No = delegate ()
        {

        };


    }
    /// <summary>
    /// Runs one second after Next or previous, turning the briefly shown Panals[2] back into
    /// Panals[1].
    /// </summary>
    void Dim()
    {
        Panals[2].SetActive(false);
        Panals[1].SetActive(true);
    }
    void enoughPanal()
    {
    }
    public void RateUs(string url)
    {
        Application.OpenURL(url);
    }
    public void gif()
    {
    }
    public void gif2()
    {
    }

    public void bikeattack()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvivo.motoattackrace.free");
    }

    public void car()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvivo.fastcarracing.game");
    }
    /// <summary>
    /// Serializable so the inspector can edit a list of box lists, one per train.
    /// </summary>
    [Serializable]
    public class Course
    {
        public List<GameObject> box;
    }
}
