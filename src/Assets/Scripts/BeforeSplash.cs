/*
 * Waits one frame, then loads the scene named "CI".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BeforeSplash : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return null;

        SceneManager.LoadScene("CI");
    }
}
