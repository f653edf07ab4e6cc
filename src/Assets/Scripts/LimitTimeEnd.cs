/*
 * Loads the scene named "Main" whenever GoMain is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LimitTimeEnd : MonoBehaviour {

    public void GoMain() {
        SceneManager.LoadScene("Main");
    }
}
