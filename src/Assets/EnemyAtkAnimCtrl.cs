using UnityEngine;

public class EnemyAtkAnimCtrl : MonoBehaviour
{
    public Animator anim;
    Ball ball;  // Ball 스크립트를 찾아올 레퍼런스 변수
    [SerializeField] private AudioClip swingSound;     // 검 휘두를 때 SFX
    [SerializeField] private AudioClip[] enemyBGM;     // 에너미 BGM

    void OnEnable()
    {
        anim = GetComponent<Animator>();
        // Playback speed grows by 0.1 per stage: stage 0 gives 1.0 and stage 9 gives 1.9. The
        // first swing resets it to 1.
        anim.speed = 1f + StageMgr.stageNum * 0.1f;
    }

    public void PlayEnemyBGM()
    {
        // Only arrays of length 1 or 2 play anything. An empty array or one with three or more
        // clips leaves the BGM unchanged.
        if (enemyBGM.Length == 2)
        {
            // 파일이 2개 일 경우 랜덤으로 출력
            SoundMgr.instance.SwapBGM(enemyBGM[Random.Range(0, enemyBGM.Length)]);
        }
        else if (enemyBGM.Length == 1)
        {
            // 파일이 1개 일 경우 첫번째 파일만 출력
            SoundMgr.instance.SwapBGM(enemyBGM[0]);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // 레디 코루틴 동안 이벤트 실행 방지
        if (Ball.isReStart == true)
        {
            if (col.gameObject.tag == "Ball")
            {
                PlayRandomAttackAnim();
            }
        }
    }

    public void PlayRandomAttackAnim()
    {
        // 에너미 어택의 조건 처리(트리거)
        int key = Random.Range(0, 2);

        if (key == 0)
        {
            anim.SetTrigger("attackL");
        }
        else
        {
            anim.SetTrigger("attackR");
        }

        // SFX 출력
        SoundMgr.instance.PlaySFX(1f, swingSound);

        // 검 휘두르기 애니메이터 속도 초기화
        anim.speed = 1f;
    }
}
