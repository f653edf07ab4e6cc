/*
 * Waits three seconds at startup, then shows a loading backdrop and loads the Main scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CIManager : MonoBehaviour
{
	[SerializeField]
	private GameObject loadingBG;

	private void Start()
	{
		// Invoke counts scaled time, so a timeScale left at zero would stop the delay from ever
		// finishing.
		Time.timeScale = 1f;
		Invoke("GoTitle", 3f);
	}

	private void GoTitle()
	{
		loadingBG.SetActive(value: true);
		SceneManager.LoadSceneAsync("Main");
	}
}
