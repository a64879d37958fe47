using UnityEngine;

/// <summary>
/// This forces 1280x720 fullscreen, the same call used in Gamemanager and MainMenu.
/// </summary>
public class ScreenResolution : MonoBehaviour {

    // Use this for initialization
    void Awake () {

        Screen.SetResolution(1280, 720, true);
	}
}
