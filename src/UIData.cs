/*
 * Keeps one UIData alive across scenes, caches the Android current activity statically and
 * forwards ad, MoreGame and YSZC requests to it as Java calls. Coins and a log of seen days are
 * kept in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIData : MonoBehaviour
{
    public delegate void VideoCallBacks();
    public static UIData _Instance;
    public VideoCallBacks VideoCall;
    public static AndroidJavaObject s_jo;
    private void Awake()
    {
        // Checked before the singleton test, so even a duplicate about to be destroyed logs the
        // day.
        if (isNewDay())
        {
            print("新的一天");
        }
        if (_Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(this.gameObject);
            print("awake");
        }
        else
        {
            Destroy(this.gameObject);
        }
        AndroidSingle();
    }

    public void AndroidSingle()
    {
        // s_jo is static, so the activity is looked up once; every Java call below needs it set.
        if (s_jo == null)
        {
            // 获取unity的activity
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            s_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
                return;
            }
            Debug.Log("jni init finish");
        }
    }
    public void ShowAd()
    {
        s_jo.Call("TableScreenAd");
        Debug.Log("显示插屏广告");

    }
    public void ShowVideoAd(VideoCallBacks cb)
    {
        s_jo.Call("VideoAd");
        // Replaces any earlier callback, so VideoCallback runs only the latest one.
        VideoCall = cb;
        Debug.Log("显示视频广告");
    }
    public void MoreGame()
    {
        s_jo.Call("MoreGame");
        Debug.Log("显示MoreGame");
    }
    public void YSZC()
    {
        s_jo.Call("YSZC");
        Debug.Log("显示YSZC");
    }
    public void VideoCallback()
    {
        VideoCall();
    }
    public void AddCoin(int num)
    {
        PlayerPrefs.SetInt("coins", (PlayerPrefs.GetInt("coins") + num));
    }
    public static bool isNewDay()
    {
        // AllDay grows as "/"-joined long dates: the first call on a date appends it and returns
        // true, later calls that day return false.
        if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString()))//调用接口时要先判断该天开始以后有没有记录
        {
            string Days = PlayerPrefs.GetString("AllDay");
            PlayerPrefs.SetString("AllDay", Days + "/" + DateTime.Now.ToLongDateString());
            return true;
        }
        else
            return false;
        
    }
}
