/*
 * Runs the match ball. StartGame centres it, waits readyTime, then serves toward dirY. Racket hit
 * areas send it back at an angle set by where it struck and speed it up every third hit. End walls
 * take hitDmg from the side that missed and serve again toward that side, and an opposing barrier
 * reflects it. The static isReStart, together with StageMgr.isStart, tells other scripts whether
 * the ball is in play, and speed values are copied into ItemEffect whenever they change here.
 */
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour
{
    Transform tr;
    public Rigidbody2D rb;

    public static bool isReStart = false;   // 레디 코루틴 동안 false (공격 애니메이션 방지)

    public float hitDmg = 1f;

    public PlayerCtrl playerCtrl;
    public EnemyCtrl enemyCtrl;

    ItemEffect itemEffect;

    public float initSpeed = 40f;           // 서브 속도
    public float currSpeed;
    /// <summary>
    /// Counts racket hits since the last speed-up; it is reset on each serve.
    /// </summary>
    public float accelerationNum;
    public float acceleration = 5f;
    public float maxSpeed = 80f;
    public float readyTime = 1f;            // 서브 전 대기 시간

    public bool isPlayerAttack;

    [SerializeField]
    private AudioClip reflectSound;
    [SerializeField]
    private AudioClip reflectToWallSound;

    StageMgr stageMgr;

    void Awake()
    {
        tr = GetComponent<Transform>();
        rb = GetComponent<Rigidbody2D>();
        playerCtrl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCtrl>();
        enemyCtrl = GameObject.Find("Enemy").GetComponent<EnemyCtrl>();
        stageMgr = GameObject.Find("StageMgr").GetComponent<StageMgr>();

        // 새 공은 아직 서브 전
        isReStart = false;
        currSpeed = initSpeed;

        itemEffect = GetComponent<ItemEffect>();
        itemEffect.currSpeed = currSpeed;
        itemEffect.acceleration = acceleration;
        itemEffect.maxSpeed = maxSpeed;
        itemEffect.hitDmg = hitDmg;
    }

    public void StartGameCoroutine(int dirY)
    {
        StartCoroutine(StartGame(dirY));
    }

    // 공을 가운데 두고 잠깐 대기한 후 서브
    IEnumerator StartGame(int dirY)
    {
        isReStart = false;
        StageMgr.isStart = false;

        rb.velocity = Vector2.zero;
        tr.position = new Vector3(0, 0, tr.position.z);
        currSpeed = initSpeed;
        accelerationNum = 0;
        itemEffect.currSpeed = currSpeed;

        yield return new WaitForSeconds(readyTime);

        StageMgr.isStart = true;
        isReStart = true;
        // Example: a random x of 0.5 with dirY 1 normalizes to (0.447, 0.894), and times 40 gives
        // about (17.9, 35.8).
        rb.velocity = new Vector2(Random.Range(-0.5f, 0.5f), dirY).normalized * currSpeed;
    }

    float HitFactor(Vector2 ballPos, Vector2 RacketPos, float racketWidth)
    {
        // Example: a ball 2 to the right of a racket of width 1 gives 0.6. Bounce clamps this to
        // ±2 before normalizing.
        return (ballPos.x - RacketPos.x) / racketWidth * 0.3f;
    }

    // 라켓에 맞은 위치에 따라 튕기고, 세 번째 맞을 때마다 빨라진다
    void Bounce(Collider2D col, float dirY)
    {
        float x = HitFactor(transform.position, col.transform.position, col.GetComponent<Collider2D>().bounds.size.y);

        rb.velocity = new Vector2(Mathf.Clamp(x, -2f, 2f), dirY).normalized * currSpeed;

        // With accelerationNum at 0, hits one and two raise it to 1 and 2, and the third adds
        // acceleration. So 40 becomes 45, then 50, and reaches 80 after 24 hits, after which the
        // counter stops.
        if (currSpeed < maxSpeed)
        {
            if (accelerationNum >= 2f)
            {
                currSpeed = Mathf.Clamp(currSpeed + acceleration, 0, maxSpeed);
                itemEffect.currSpeed = currSpeed;

                accelerationNum = 0;
            }
            else
            {
                accelerationNum++;
            }
        }

        // Every racket bounce, clone rackets included, counts toward StageMgr's item spawn.
        stageMgr.numToSpawnItem++;

        SoundMgr.instance.PlaySFX(1f, reflectSound);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        switch (col.gameObject.name)
        {
            case "EnemyHitArea":
            case "RacketEnemyFake(Clone)":
                isPlayerAttack = false;
                Bounce(col, -1);
                break;

            case "PlayerHitArea":
            case "RacketPlayerFake(Clone)":
                isPlayerAttack = true;
                Bounce(col, 1);
                break;

            case "WallPlayer":
                // No HP is taken once the other side is dead, but the serve still restarts.
                if (!enemyCtrl.isDeath)
                {
                    playerCtrl.playerCurrHp -= hitDmg;
                }
                StartGameCoroutine(-1);
                break;

            case "WallEnemy":
                if (!playerCtrl.isDeath)
                {
                    enemyCtrl.enemyCurrHp -= hitDmg;
                }
                StartGameCoroutine(1);
                break;

            case "Barrier(Clone)":
                // 상대편 결계만 공을 막고 튕겨낸다
                if ((col.tag.Equals("ENEMYBARRIER") && isPlayerAttack) || (col.tag.Equals("PLAYERBARRIER") && !isPlayerAttack))
                {
                    col.GetComponent<BarrierCtrl>().currBarrierHp -= hitDmg;

                    isPlayerAttack = !isPlayerAttack;
                    rb.velocity = new Vector2(rb.velocity.x, -rb.velocity.y);
                }
                break;
        }
    }

    // 옆 벽에 튕길 때
    private void OnCollisionEnter2D(Collision2D col)
    {
        SoundMgr.instance.PlaySFX(1f, reflectToWallSound);
    }
}
