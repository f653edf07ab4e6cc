/*
 * Runs the player's intro and death sequences by switching child objects. On enable it resets the
 * death latch, finds the stage manager, fake-ball pool and real ball, shows child 0 and starts
 * Intro. Intro zooms the camera, swaps to child 1 and sets stageMgr.isPlayedPlayerIntro. Update
 * starts Death once when the parent PlayerCtrl reports isDeath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimCtrl : MonoBehaviour {
    Transform tr;
    public Animator introAnim;
    public Animator deathAnim;
    bool isStartDeathAnim = false;

    StageMgr stageMgr;
    [SerializeField]
    private AudioClip introSound;
    [SerializeField]
    private AudioClip deathSound;
    [SerializeField]
    public AudioClip[] getDmgSound;
    public AudioClip hp0Sound;
    public Camera playerCamera;

    GameObject fakeBalls;
    GameObject realBall;


    // Use this for initialization
    void OnEnable() {
        isStartDeathAnim = false;
        tr = GetComponent<Transform>();
        stageMgr = GameObject.Find("StageMgr").GetComponent<StageMgr>();
        fakeBalls = GameObject.Find("FakeBallPoolMgr");
        realBall = GameObject.Find("Ball");
        if (tr.childCount > 0) {
            // Every child except the last is hidden, then child 0 is shown.
            for (int i = 0; i < tr.childCount - 1; i++) {
                tr.GetChild(i).gameObject.SetActive(false);
            }
            tr.GetChild(0).gameObject.SetActive(true);
            StartCoroutine(Intro());
        }
    }

    // Update is called once per frame
    void Update() {
        if (GetComponentInParent<PlayerCtrl>().isDeath == true && isStartDeathAnim == false) {
            StartCoroutine(Death());
            isStartDeathAnim = true;
        }
    }


    IEnumerator Intro() {
        yield return null;
        if (introSound != null) {
            SoundMgr.instance.PlaySFX(1, introSound);
        }
        // Blocks for as long as isPlayedPlayerIntro is true. This coroutine sets the flag true
        // itself at the end.
        yield return new WaitWhile(() => stageMgr.isPlayedPlayerIntro == true);
        playerCamera.GetComponent<CameraZoomInOut>().CameraMoveCor(100, 0, 0, 0.1f);
        introAnim.SetTrigger("Play");
        float animLength = 0f;
        yield return new WaitForSeconds(animLength + 1.5f);
        tr.GetChild(1).gameObject.SetActive(true);
        tr.GetChild(0).gameObject.SetActive(false);
        stageMgr.isPlayedPlayerIntro = true;
    }

    IEnumerator Death() {
        // The pool and ball are destroyed first so play stops before the death camera runs.
        // isDeath is cleared about 5 seconds later, after the defeat UI opens.
        Destroy(fakeBalls);
        Destroy(realBall);
        SoundMgr.instance.StopBGM();
        SoundMgr.instance.PlaySFX(1, deathSound);
        SoundMgr.instance.PlaySFX(1, hp0Sound);
        tr.parent.transform.position = new Vector2(0, -32.79f);
        tr.GetChild(1).gameObject.SetActive(false);
        tr.GetChild(2).gameObject.SetActive(true);
        tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(600, -0.05f, 0f, -0.05f);
        float animLength = 1f;
        float delayAnimPlayTime = 2.0f;
        yield return new WaitForSeconds(delayAnimPlayTime);
        deathAnim.SetTrigger("Play");
        yield return new WaitForSeconds(animLength + 2);
        InGameUICtrl.instance.OnDefeated();
        tr.GetChild(2).gameObject.SetActive(false);
        GetComponentInParent<PlayerCtrl>().isDeath = false;
    }
}
