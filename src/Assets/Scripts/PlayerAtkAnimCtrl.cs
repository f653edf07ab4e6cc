/*
 * Plays a random left or right swing animation with a sound when a Ball-tagged object enters this
 * trigger while Ball.isReStart is set.
 */
using UnityEngine;

public class PlayerAtkAnimCtrl : MonoBehaviour {

    public Animator anim;
    [SerializeField]
    private AudioClip swingSound;
    public Ball ball;
    private float ballSpeed;

    private void Awake() {
        ball = GameObject.Find("Ball").GetComponent<Ball>();
    }
    // Use this for initialization
    void OnEnable () {
        anim = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (Ball.isReStart == true) {
            ballSpeed = ball.currSpeed;
            if (col.gameObject.tag == "Ball") {
                PlayRandomAttackAnim();
            }
        }
    }

    public void PlayRandomAttackAnim() {
        // Random.Range(0, 2) returns 0 or 1, so both swings are equally likely.
        int i = Random.Range(0, 2);
        // Animation speed scales with ball speed: currSpeed 50 gives 1.5×.
        anim.speed = 1 + ballSpeed * 0.01f;
        if (i == 0) {
            anim.SetTrigger("attackL");
        } else {
            anim.SetTrigger("attackR");
        }
        SoundMgr.instance.PlaySFX(1, swingSound);
    }
}
