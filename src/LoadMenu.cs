using UnityEngine;

/// <summary>
/// Start-up scene 0: opens the menu, scene 1.
/// </summary>
public class LoadMenu : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel(1);
    }
}
