/*
 * Runs a pickup item that removes itself either 12 seconds after being enabled or when an object
 * tagged Ball touches it. Both paths call NoItem on StageMgr, spawn a particle effect and
 * deactivate the object, and a pickup also plays a sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ItemCtrl : MonoBehaviour {

    public GameObject stageMgr;

	/// <summary>
	/// Finds StageMgr again and restarts the timer on every enable, so a reused object gets a fresh
	/// 12 seconds.
	/// </summary>
	private void OnEnable(){
        stageMgr = GameObject.Find("StageMgr");
		StartCoroutine (Disable ());
	}

	IEnumerator Disable(){
		yield return new WaitForSeconds (12f);
        stageMgr.GetComponent<StageMgr>().NoItem();
        Instantiate(destroyItemParticle, transform.position, Quaternion.identity);
        gameObject.SetActive (false);
	}

    [SerializeField]
    private GameObject destroyItemParticle;
    [SerializeField]
    private GameObject useItemParticle;


    void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "Ball") {
            stageMgr.GetComponent<StageMgr>().NoItem();
            Instantiate(useItemParticle, transform.position, Quaternion.identity);
            SoundMgr.instance.PlaySFX(1.0f, itemSound);
            // SetActive(false) stops the running Disable coroutine, so the timeout path never runs
            // for an item that was picked up.
            gameObject.SetActive (false);
		}
	}

    [SerializeField]
    private AudioClip itemSound;

}
