/*
 * Shows an interstitial ad through the UIData singleton whenever this object is enabled.
 */
using UnityEngine;

public class Ins : MonoBehaviour
{
    private void OnEnable()
    {
        UIData._Instance.ShowAd();
    }
}
