// Stands in for Unity's UI, event system and Android bridge, with the members that src/ calls, and
// for the game's Android activity and its ad network, which only report each call. Not Unity itself.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>
    /// onClick is what the button's OnClick list calls, with the argument set there.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image = new Image();
        public Action<string> onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The activity: it writes each call, and after VideoAd, once the video has been watched, it
    /// sends VideoCallback to the object named "UIData" on the next frame, as UnitySendMessage does.
    /// </summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName)
        {
            Debug.Log("activity: " + methodName);
            if (methodName == "VideoAd")
            {
                Engine.messages.Add(("UIData", "VideoCallback"));
            }
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}

// src/ names these two only in using lines; a namespace needs a type to be seen from another assembly.
namespace UnityEngine.SceneManagement
{
    internal static class Unused
    {
    }
}

namespace DG.Tweening
{
    internal static class Unused
    {
    }
}
