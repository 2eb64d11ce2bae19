/*
 * Moves the menu camera between a list of target transforms. CamControl picks the next target and
 * raises the static isLerp flag, and Update starts a Transition coroutine when it sees the flag.
 * The coroutine blends position and rotation from initialPos toward target[i], reading target[i]
 * again on each frame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class lerp_cam : MonoBehaviour
{
    public List<Transform> target;
    public Transform initialPos;
    public Camera lerpCam;
    public static bool isLerp;
    public static int i;
    public float transitionDuration = 3.5f;
    float t_ = 6;
    private float time = 0;
    float time1 = 0;
    public GameObject camSlider;
    void Start()
    {
        i = 0;
        isLerp = false;
    }
    void Update()
    {
        if (isLerp == true)
        {
            isLerp = false;
            StartCoroutine(Transition());
        }
    }
    IEnumerator Transition()
    {
        float t = 0.0f;
        while (t < 2)
        {
            // At timeScale 1, t reaches 1 after transitionDuration seconds, which is 3.5 by
            // default. Both Lerps clamp t at 1, so for the rest of the loop up to 2 the camera
            // holds at the target.
            t += Time.deltaTime * (Time.timeScale / transitionDuration);
            lerpCam.transform.position = Vector3.Lerp(initialPos.position, target[i].position, t);
            lerpCam.transform.rotation = Quaternion.Lerp(initialPos.rotation, target[i].rotation, t);

            yield return 0;
        }
        isLerp = false;
    }
    /// <summary>
    /// The slider is set from i before it advances, so it shows when the move starts from index 2.
    /// i then steps forward and wraps to 0 after the last target, and the next Update moves the
    /// camera toward that new index.
    /// </summary>
    public void CamControl()
    {
        print(i);
        if (i == 2)
        {                     
            camSlider.SetActive(true);
        }
        else
        {
            camSlider.SetActive(false);            
        }
        isLerp = true;
        if (i < target.Count - 1)
        {
            i++;
        }
        else
        {
            i = 0;
        }
    }
}
