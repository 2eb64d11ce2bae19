/*
 * Plays the game through Host in xUnit facts and checks the visible objects, the saved prefs and
 * the lines the stubs print. Each test starts with an empty prefs file, a reset UIManagers.isNext
 * and Engine.quit, and a fresh captured console. Other engine statics, such as Time.timeScale and
 * AudioListener.pause, are not reset and keep whatever the last scene left. Parallel runs are off
 * because every test shares those statics, the object list and the prefs file. Helpers look
 * objects up by name in Engine.objects and count whole printed lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's scenes: taps, frames, and what the player sees or is saved.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything Debug.Log and Console print during the test, so Said can count lines
    /// such as "activity: VideoAd".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Clears the cached dictionary and deletes the file, so no value saved by an earlier test
        // is read back.
        PlayerPrefs.DeleteAll();
        // isNext is static on UIManagers and survives scene loads, so a level's Next tapped in one
        // test would otherwise carry into the next.
        UIManagers.isNext = false;
        Engine.quit = false;
        Console.SetOut(output);
    }

    static GameObject Find(string name)
    {
        // Returns the first live match in creation order. First throws when no object has the
        // name, which fails the test.
        return Engine.objects.First(g => g.name == name);
    }

    static bool Shown(string name)
    {
        return Find(name).activeInHierarchy;
    }

    static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    static Button Button(string name)
    {
        return Find(name).GetComponent<Button>();
    }

    int Said(string line)
    {
        // Multiline anchors count only whole lines, and the escaped text is matched literally.
        // "activity: VideoAd" therefore does not match inside a longer line.
        return Regex.Matches(output.ToString(), "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
    }

    static void Level(int lvl)
    {
        // Goes from the main panel through the train panel and level panel to a level. The 3.5 s
        // wait covers the roughly 3 s loading delay measured in ChosenLevelLoadsAfterThreeSeconds.
        Host.Start();
        Host.Tap("Play");
        Host.Tap("btn_Go");
        Host.Tap("lvl" + lvl);
        Host.Wait(3.5f);
    }

    static void Browse(string button, int times)
    {
        for (int k = 0; k < times; k++)
        {
            Host.Tap(button);
            // A 1.1 s wait after each tap outlasts the Flash panel, which is still shown right
            // after the tap and gone 1.1 s later.
            Host.Wait(1.1f);
        }
    }

    [Fact]
    public void MenuStartsFromWhatIsSaved()
    {
        // Saved before Start so the menu reads them when it loads. A saved sound of 1 shows the
        // soundOff sprite and pauses the listener.
        PlayerPrefs.SetInt("coins", 700);
        PlayerPrefs.SetInt("sound", 1);
        Host.Start();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("MainPanal"));
        Assert.All(Enumerable.Range(0, 10), i => Assert.True(Button("lvl" + i).interactable));
        Assert.Equal("700", Text("coins"));
        Assert.Equal("soundOff", Button("btnSound").image.sprite.name);
        Assert.True(AudioListener.pause);
        Assert.Equal(new[] { "High Duty", "Normal", "25%", "Free" }, new[] { "name", "type", "speed", "price" }.Select(Text));
    }

    [Fact]
    public void MenuNavigatesAndQuits()
    {
        Host.Start();
        Host.Tap("Play");
        Assert.True(Shown("TrainPanal"));
        Assert.False(Shown("MainPanal"));
        Host.Tap("Back_1");
        Host.Tap("trainSlection");
        Host.Wait(0.5f);
        Assert.True(Shown("TrainPanal"));
        Assert.Equal(1, Said("activity: TableScreenAd"));
        // A z strictly between -10 and -5 means the camera has left initialPos but has not yet
        // reached a target after 0.5 s.
        Assert.InRange(Find("Camera").transform.position.z, -9.99f, -5);
        Host.Tap("btn_Go");
        Host.Tap("Back");
        Assert.True(Shown("TrainPanal"));
        Assert.False(Shown("LevelPanal"));
        Host.Tap("Back_1");
        Host.Tap("Quit");
        Host.Tap("No");
        Assert.False(Shown("QuitPanal"));
        Host.Tap("Quit");
        Host.Tap("yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BrowsingSwitchesTrainsAndStopsAtTheEnds()
    {
        Host.Start();
        Host.Tap("Play");
        Host.Tap("next");
        Assert.True(Shown("Flash"));
        Assert.False(Shown("TrainPanal"));
        Assert.Equal("High Duty Green", Text("name"));
        Assert.True(Shown("train1box5"));
        Assert.False(Shown("train0box0"));
        Assert.False(Shown("btn_Go"));
        Host.Wait(1.1f);
        Assert.False(Shown("Flash"));
        Assert.True(Shown("TrainPanal"));
        // Five more taps reach train 5. From there, five previouse taps return to train 0 and the
        // sixth must stay there, which checks the lower end.
        Browse("next", 5);
        Assert.Equal(new[] { "Bullet Blue", "Ultra", "75%", "25,000$" }, new[] { "name", "type", "speed", "price" }.Select(Text));
        Assert.True(Shown("train5box0"));
        Browse("previouse", 6);
        Assert.Equal("High Duty", Text("name"));
        Assert.True(Shown("train0box0"));
        Assert.False(Shown("train1box0"));
        Assert.True(Shown("btn_Go"));
    }

    [Fact]
    public void BuyingTakesThePriceOrAsksForCoins()
    {
        PlayerPrefs.SetInt("coins", 12000);
        Host.Start();
        Host.Tap("Play");
        Browse("next", 2);
        Host.Tap("btn_select");
        // With 12000 coins, buying train 2 leaves 2000, so its price is 10000.
        Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
        Assert.Equal("2000", Text("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("train_2"));
        Assert.False(Button("btn_select").interactable);
        Assert.True(Shown("btn_Go"));
        Assert.True(Shown("CarCall"));
        Browse("next", 1);
        Host.Tap("btn_select");
        // Train 3 costs more than the 2000 left, so the NoCoins prompt opens and neither coins nor
        // ownership change.
        Assert.True(Shown("NoCoins"));
        Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("train_3"));
        Host.Tap("NoCoinsYes");
        Assert.False(Shown("NoCoins"));
        Assert.True(Shown("AddCoinGa"));
    }

    [Fact]
    public void VideoAdPaysFiveHundredCoins()
    {
        Host.Start();
        Host.Tap("AddCoin");
        Host.Tap("AddCoinGaNo");
        Assert.False(Shown("AddCoinGa"));
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Host.Tap("AddCoin");
        Host.Tap("AddCoinGaYes");
        Assert.Equal(1, Said("activity: VideoAd"));
        // VideoAd queues VideoCallback for UIData. The frame that Tap runs after the click
        // delivers it first, so the 500 coins are saved before the tap returns.
        Assert.Equal(500, PlayerPrefs.GetInt("coins"));
        Assert.True(Shown("AddCoinGaCall"));
    }

    [Fact]
    public void ChosenLevelLoadsAfterThreeSeconds()
    {
        PlayerPrefs.SetInt("lvl", 4);
        PlayerPrefs.SetInt("train_1", 1);
        Host.Start();
        Host.Tap("Play");
        Browse("next", 1);
        Host.Tap("btn_Go");
        Assert.Equal(1, PlayerPrefs.GetInt("train"));
        // With lvl 4 saved, lvl6 only shows the Leve prompt, while lvl5 starts loading.
        Host.Tap("lvl6");
        Assert.True(Shown("Leve"));
        Assert.False(Shown("Loading"));
        Host.Tap("lvl5");
        Assert.True(Shown("Loading"));
        // After 2.9 s the menu is still loaded and after 3.1 s the level is, so the load happens
        // at about 3 s.
        Host.Wait(2.9f);
        Assert.Equal(1, Application.loadedLevel);
        Host.Wait(0.2f);
        Assert.Equal(3, Application.loadedLevel);
        // The train chosen in the menu, 1, is the one shown in the level.
        Assert.True(Shown("train1box0"));
    }

    [Fact]
    public void LevelsLoadTheirScenesByOffset()
    {
        foreach (var (lvl, scene) in new[] { (3, 2), (6, 4), (9, 5) })
        {
            // Saving lvl 9 each round keeps every tested level unlocked. Level restarts the host
            // each time, giving the pairs 3 to scene 2, 6 to 4 and 9 to 5.
            PlayerPrefs.SetInt("lvl", 9);
            Level(lvl);
            Assert.Equal(scene, Application.loadedLevel);
        }
    }

    [Fact]
    public void SoundSwitchFlipsSpriteListenerAndSave()
    {
        Host.Start();
        Host.Tap("btnSound");
        Assert.Equal("soundOff", Button("btnSound").image.sprite.name);
        Assert.True(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Host.Tap("btnSound");
        Assert.Equal("soundOn", Button("btnSound").image.sprite.name);
        Assert.False(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
    }

    [Fact]
    public void TutorialStopsTimeUntilItsLastStep()
    {
        Level(1);
        Assert.True(Shown("train0box0"));
        Assert.True(Shown("HUD"));
        // The tutorial freezes time with timeScale 0, so the timer still reads its starting 1:40,
        // which is 100 seconds.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("1:40", Text("txt_time"));
        Host.Tap("Ins1");
        Assert.False(Shown("Ins1"));
        Assert.True(Shown("Ins2"));
        Host.Tap("Ins2");
        Assert.Equal(0, Time.timeScale);
        Host.Tap("Ins3");
        // Only the third step brings timeScale back to 1 and closes both the instructions and the
        // HUD.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("InsPanal"));
        Assert.False(Shown("HUD"));
    }

    [Fact]
    public void TutorialClosesOrIsNotShown()
    {
        // Each close path is tried in a freshly loaded level 1.
        foreach (var close in new[] { "SkipIns", "SkipGpIns", "HUD_Dis" })
        {
            Level(1);
            Host.Tap(close);
            Assert.False(Shown("InsPanal"));
            Assert.Equal(1, Time.timeScale);
        }
        Assert.False(Shown("HUD"));
        Level(1);
        Host.Tap("OK");
        Assert.False(Shown("InsPanal"));
        // With Ins saved as 1 the tutorial is not shown, and level 0 does not show it either.
        PlayerPrefs.SetInt("Ins", 1);
        Level(1);
        Assert.False(Shown("InsPanal"));
        Level(0);
        Assert.False(Shown("InsPanal"));
    }

    [Fact]
    public void PauseResumeRestartAndBackToTheMenu()
    {
        Level(0);
        Host.Tap("Pause");
        Assert.True(Shown("pausePanal"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Equal(2, Said("activity: TableScreenAd"));
        Host.Tap("resume");
        Assert.False(Shown("pausePanal"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        var level = Find("Level");
        Host.Tap("Pause");
        Host.Tap("Restart");
        Assert.Equal(2, Application.loadedLevel);
        // Restart builds a new Level root, so a different object proves the scene was rebuilt, not
        // just resumed.
        Assert.NotSame(level, Find("Level"));
        Assert.Equal(1, Time.timeScale);
        Host.Tap("Pause");
        Host.Tap("MainMenu_");
        Host.Wait(0.1f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("MainPanal"));
        // Returning to scene 1 leaves exactly one UIData object.
        Assert.Single(Engine.objects, g => g.name == "UIData");
    }

    [Fact]
    public void MutedPlayerStaysMutedAfterPause()
    {
        PlayerPrefs.SetInt("sound", 1);
        Level(0);
        Host.Tap("Pause");
        Host.Tap("resume");
        // Resuming keeps the listener paused when sound was saved as off.
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void TimerEndsTheLevelAndNextOpensLevelSelection()
    {
        Level(1);
        Host.Tap("SkipIns");
        Host.Wait(35);
        Assert.Equal("1:04", Text("txt_time"));
        // Another 70 s runs past the 100 s start, so the timer stops at 0:00 and the level-over
        // panel shows with time frozen.
        Host.Wait(70);
        Assert.Equal("0:00", Text("txt_time"));
        Assert.True(Shown("lvlOverPanal"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, Said("activity: TableScreenAd"));
        Host.Tap("Next");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("LevelPanal"));
        Assert.False(Shown("MainPanal"));
    }

    [Fact]
    public void WhistleIsNotRestartedWhilePlaying()
    {
        Level(0);
        Host.Tap("fnc_wistle");
        Host.Tap("fnc_wistle");
        // The second tap comes while the stub's 2 s clip is still playing, so it does not restart
        // it. After a 2 s wait the whistle plays again.
        Assert.Equal(1, Said("sound: wistle plays"));
        Host.Wait(2);
        Host.Tap("fnc_wistle");
        Assert.Equal(2, Said("sound: wistle plays"));
    }

    [Fact]
    public void CoinNumShowsTheSavedCoins()
    {
        PlayerPrefs.SetInt("coins", 300);
        Host.Start();
        Assert.Equal("300", Text("CoinNum"));
        PlayerPrefs.SetInt("coins", 42);
        // One frame is enough for CoinNum to pick up the new saved value.
        Host.Wait(Host.Dt);
        Assert.Equal("42", Text("CoinNum"));
    }

    [Fact]
    public void CameraCyclesItsTargets()
    {
        Level(0);
        Host.Tap("CamControl");
        Host.Wait(1);
        var position = Find("Camera").transform.position;
        // Both initialPos and the middle target have x = 0, so x stays exactly 0 while z moves
        // toward -5 and reaches it within 3 more seconds.
        Assert.Equal(0, position.x);
        Assert.InRange(position.z, -9.99f, -5);
        Host.Wait(3);
        Assert.Equal(-5, Find("Camera").transform.position.z);
        Host.Tap("CamControl");
        Assert.False(Shown("camSlider"));
        Host.Tap("CamControl");
        Assert.True(Shown("camSlider"));
        Assert.Equal(0, lerp_cam.i);
    }

    [Fact]
    public void OneUIDataReachesTheActivity()
    {
        Host.Start();
        var first = UIData._Instance;
        // A second Start reloads scene 0, whose builder creates another UIData object. Single
        // proves that only one is left afterwards.
        Host.Start();
        Assert.Same(first, UIData._Instance);
        Assert.Single(Engine.objects, g => g.name == "UIData");
        Host.Tap("MoreGame");
        Host.Tap("YSZC");
        Assert.Equal(1, Said("activity: MoreGame"));
        Assert.Equal(1, Said("activity: YSZC"));
        PlayerPrefs.DeleteAll();
        // On empty prefs, isNewDay is true and saves today's date under AllDay; a second call on
        // the same day is false.
        Assert.True(UIData.isNewDay());
        Assert.Contains(DateTime.Now.ToLongDateString(), PlayerPrefs.GetString("AllDay"));
        Assert.False(UIData.isNewDay());
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        string bike = "open https://play.google.com/store/apps/details?id=com.solvivo.motoattackrace.free";
        string car = "open https://play.google.com/store/apps/details?id=com.solvivo.fastcarracing.game";
        Host.Start();
        // RateUs opens whatever address its OnClick argument carries.
        Host.Tap("RateUs", "market://details?id=rate");
        Host.Tap("bikeattack");
        Host.Tap("car");
        Assert.Equal(1, Said("open market://details?id=rate"));
        Assert.Equal(new[] { 1, 1 }, new[] { Said(bike), Said(car) });
        // The level scene's bikeattack and car buttons open the same two addresses as the menu's,
        // raising each count to 2.
        Level(0);
        Host.Tap("bikeattack");
        Host.Tap("car");
        Assert.Equal(new[] { 2, 2 }, new[] { Said(bike), Said(car) });
    }
}
