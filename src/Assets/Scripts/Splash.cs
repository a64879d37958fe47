/*
 * Keeps the screen awake, then loads the main menu scene seven seconds after start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

    // Use this for initialization
    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Invoke looks up loadGame by name, so renaming that method stops the scene change.
        Invoke("loadGame", 7.0f);
    }

    public void loadGame()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
