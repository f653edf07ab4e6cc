/*
 * Drives a left/right sword swing each time a "Ball"-tagged collider enters the trigger, keeping
 * track of which way the enemy faces.
 */
using UnityEngine;

public class EnemySnowAtkAnimCtrl : MonoBehaviour
{
    public Animator anim;
    [SerializeField] private AudioClip swingSound;     // 검 휘두를 때 SFX
    [SerializeField] private AudioClip enemyBGM;     // 에너미 BGM

    /// <summary>
    /// Holds the current facing, 0 for left and 1 for right, and starts facing right.
    /// </summary>
    int nowRot = 1;

    void OnEnable()
    {
        print("attackanim");
        anim = GetComponent<Animator>();
        // Speeds up with the stage: stage 5 gives 1.5.
        anim.speed = 1f + StageMgr.stageNum * 0.1f;
    }

    // 눈보라 에너미 전용 스크립트
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Ball")
        {            
            int key = Random.Range(0, 2);
            
            if (key == 0)
            {
                // Left
                if (nowRot == 0)
                {
                    // The plain attack fires only when the enemy already faces that way. For
                    // example, with nowRot 1 and key 0, only turnAttackL is set and nowRot becomes
                    // 0.
                    anim.SetTrigger("attackL");
                }
                anim.SetTrigger("turnAttackL");

                nowRot = key;
            }
            else
            {
                // Right
                if (nowRot == 1)
                {
                    anim.SetTrigger("attackR");
                }
                anim.SetTrigger("turnAttackR");
                nowRot = key;
            }

            // SFX 출력
            SoundMgr.instance.PlaySFX(1f, swingSound);
        }
    }
}
