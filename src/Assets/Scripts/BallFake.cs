/*
 * Drives a pooled decoy ball that bounces between the two rackets using the main ball's speed
 * rules. Awake finds the main ball by name and takes its controllers, and OnEnable takes its
 * speed. Each racket or barrier touch and each non-trigger collision spends one from count, and
 * once count is zero the next contact retires the ball. Touching either back wall applies hitDmg
 * to that side's HP and retires it at once. Retiring detaches the model child, hands it to
 * FakeBallDisable for delayed cleanup, and renames this object so FakeBallPoolMgr skips it until
 * that cleanup renames it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallFake : MonoBehaviour
{
    Transform tr;
    public Rigidbody2D rb;

    public float hitDmg = 1f;

    /// <summary>
    /// Taken from the main ball in Awake. Their HP fields receive wall damage, and each one's
    /// isDeath flag decides whether the other side can be damaged.
    /// </summary>
    public PlayerCtrl playerCtrl;
    public EnemyCtrl enemyCtrl;

    public int count = 3;//벽에 튕기거나 공이 맞은 횟수

    ItemEffect itemEffect;

    public float ballSize = 3f;

    /// <summary>
    /// Main ball, found through the scene object named "Ball". It supplies the starting speed and
    /// both controllers, and its isPlayerAttack changes when this ball lands a damaging wall hit.
    /// </summary>
    public Ball ball;

    public bool hasTrail;

    /// <summary>
    /// currSpeed is taken from the main ball on enable. The other three must be set before
    /// activation, and OnEnable copies all four to ItemEffect.
    /// </summary>
    public float currSpeed;
    public float accelerationNum;
    public float acceleration;
    public float maxSpeed;

    public Color color;

    /// <summary>
    /// True after the player's racket last returned the ball. Barriers stop only a ball coming from
    /// the opposite side.
    /// </summary>
    public bool isPlayerAttack;

    [SerializeField]
    private GameObject reflectParticle;
    [SerializeField]
    private GameObject reflectParticle2;
    [SerializeField]
    private AudioClip reflectSound;
    [SerializeField]
    private AudioClip reflectToWallSound;
    [SerializeField]
    private AudioClip reflectWatanabe;
    [SerializeField]
    private AudioClip reflectHard;

    [SerializeField]
    private GameObject destroyItemParticle;

    [SerializeField]
    private GameObject destroyIllusionParticle;

    /// <summary>
    /// Model child at index 0. It is kept as a field because DestroyfakeBall detaches it before
    /// handing it to FakeBallDisable.
    /// </summary>
    public GameObject childFakeBallModel;

    StageMgr stageMgr;

    void Awake()
    {
        tr = GetComponent<Transform>();
        // Needs a scene object named exactly "Ball" that carries Ball, or Awake throws.
        ball = GameObject.Find("Ball").GetComponent<Ball>();
        playerCtrl = ball.playerCtrl;
        enemyCtrl = ball.enemyCtrl;

        itemEffect = GetComponent<ItemEffect>();

        childFakeBallModel = transform.GetChild(0).gameObject;

        stageMgr = GameObject.Find("StageMgr").GetComponent<StageMgr>();
    }

    /// <summary>
    /// Runs each time the object is activated, so scale, trail, tint and speed are rebuilt from
    /// fields set beforehand.
    /// </summary>
    void OnEnable()
    {
        currSpeed = ball.currSpeed;

        tr.GetChild(0).localScale = new Vector3(ballSize, ballSize, ballSize);

        rb = GetComponent<Rigidbody2D>();

        transform.GetChild(0).GetComponent<TrailRenderer>().enabled = hasTrail;

        // Tints every material on the model child's first child with color.
        for (int i = 0; i < tr.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials.Length; i++)
        {
            tr.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials[i].color = color;
        }

        // Keeps ItemEffect's copy in step; each later acceleration updates itemEffect.currSpeed
        // again.
        itemEffect.currSpeed = currSpeed;
        itemEffect.acceleration = acceleration;
        itemEffect.accelerationNum = accelerationNum;
        itemEffect.maxSpeed = maxSpeed;
        itemEffect.hitDmg = hitDmg;
    }

    /// <summary>
    /// Gives a sideways deflection from where the ball meets the racket. For example, an offset of
    /// 1 over a size of 2 gives 0.15, so off-centre hits return at an angle. Callers pass the
    /// collider's y-size as the width.
    /// </summary>
    float HitFactor(Vector2 ballPos, Vector2 RacketPos, float racketWidth)
    {
        return (ballPos.x - RacketPos.x) / racketWidth * 0.3f;
    }

    /// <summary>
    /// Plays the bounce sound and particles. On the player side the sound follows the saved
    /// Equipment value 0, 1 or 2, and any other value plays nothing. Damaging balls also swell to
    /// 1.5 times their size for 0.15 s.
    /// </summary>
    IEnumerator BounceEffect(Vector3 hitPos, string whosHit)
    {
        if (whosHit.Equals("enemy"))
        {
            SoundMgr.instance.PlaySFX(1, reflectSound);
        }
        else
        {
            switch (PlayerPrefs.GetInt("Equipment"))
            {
                case 0:
                    SoundMgr.instance.PlaySFX(1, reflectSound);
                    break;
                case 1:
                    SoundMgr.instance.PlaySFX(1, reflectWatanabe);
                    break;
                case 2:
                    SoundMgr.instance.PlaySFX(1, reflectHard);
                    break;
            }

        }

        if (hitDmg > 0f)
        {
            Instantiate(reflectParticle, hitPos, Quaternion.identity);
            Instantiate(reflectParticle2, hitPos, Quaternion.identity);

            tr.GetChild(0).transform.localScale = Vector3.one * ballSize * (1.5f);

            yield return new WaitForSeconds(0.15f);

            tr.GetChild(0).transform.localScale = Vector3.one * ballSize;
        }
        else
        {
            Instantiate(reflectParticle, hitPos, Quaternion.identity);
        }
    }

    /// <summary>
    /// Trigger contacts are sorted by object name into rackets, back walls and barriers. Once count
    /// is used up, any trigger retires the ball instead.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (count > 0)
        {

            switch (col.gameObject.name)
            {
                case "EnemyHitArea":
                case "RacketEnemyFake(Clone)":
                    count--;

                    isPlayerAttack = false;

                    float x = HitFactor(transform.position, col.transform.position, col.GetComponent<Collider2D>().bounds.size.y);

                    // Clamped x with a y of -1 is normalised, so an x of 0.15 sends the ball down
                    // about 8.5° off vertical at currSpeed.
                    Vector3 dir = new Vector2(Mathf.Clamp(x, -2f, 2f), -1).normalized;
                    rb.velocity = dir * currSpeed;

                    // Below maxSpeed, speed rises on every third racket hit. accelerationNum
                    // climbs 0, 1, 2, and the hit that finds 2 adds acceleration and resets it to
                    // 0.
                    if (currSpeed < maxSpeed)
                    {
                        if (accelerationNum >= 2f)
                        {
                            currSpeed += acceleration;
                            itemEffect.currSpeed = currSpeed;

                            accelerationNum = 0;
                        }
                        else
                        {
                            accelerationNum++;
                        }
                    }

                    // Each return counts toward the stage manager's item spawn tally.
                    stageMgr.numToSpawnItem++;

                    StartCoroutine(BounceEffect(col.bounds.center, "enemy"));

                    break;

                // Player-side return works like the enemy case, but sends the ball upward and
                // marks it as a player attack.
                case "PlayerHitArea":
                case "RacketPlayerFake(Clone)":
                    count--;

                    isPlayerAttack = true;

                    x = HitFactor(transform.position, col.transform.position, col.GetComponent<Collider2D>().bounds.size.y);

                    dir = new Vector2(Mathf.Clamp(x, -2f, 2f), 1).normalized;
                    rb.velocity = dir * currSpeed;

                    if (currSpeed < maxSpeed)
                    {
                        if (accelerationNum >= 2f)
                        {
                            currSpeed += acceleration;
                            itemEffect.currSpeed = currSpeed;

                            accelerationNum = 0;
                        }
                        else
                        {
                            accelerationNum++;
                        }
                    }

                    stageMgr.numToSpawnItem++;

                    StartCoroutine(BounceEffect(col.bounds.center, "player"));

                    break;
                case "WallPlayer":

                    // Damage lands only while the opposing side is still alive; the ball is
                    // retired either way.
                    if (!enemyCtrl.isDeath)
                    {
                        playerCtrl.playerCurrHp -= hitDmg;

                        if (hitDmg > 0f)
                        {
                            // Only a damaging ball changes the main ball's isPlayerAttack.
                            ball.isPlayerAttack = true;
                        }
                    }

                    DestroyfakeBall(this.gameObject.transform.position);

                    break;
                case "WallEnemy":
                    if (!playerCtrl.isDeath)
                    {
                        enemyCtrl.enemyCurrHp -= hitDmg;

                        if (hitDmg > 0f)
                        {
                            ball.isPlayerAttack = false;
                        }
                    }

                    DestroyfakeBall(this.gameObject.transform.position);

                    break;
                // A barrier stops only a ball coming from the opposite side: it retires the ball
                // and subtracts hitDmg from the barrier's HP. Any other ball passes through but
                // still spends one from count.
                case "Barrier(Clone)":
                    count--;

                    if (col.tag.Equals("ENEMYBARRIER"))
                    {
                        if (isPlayerAttack)
                        {
                            DestroyfakeBall(this.gameObject.transform.position);

                            col.GetComponent<BarrierCtrl>().currBarrierHp -= hitDmg;

                            isPlayerAttack = false;
                        }
                    }
                    else if (col.tag.Equals("PLAYERBARRIER"))
                    {
                        if (!isPlayerAttack)
                        {
                            DestroyfakeBall(this.gameObject.transform.position);

                            col.GetComponent<BarrierCtrl>().currBarrierHp -= hitDmg;

                            isPlayerAttack = true;
                        }
                    }
                    break;
            }

        }
        else
        {
            DestroyfakeBall(this.gameObject.transform.position);
        }

    }

    /// <summary>
    /// Non-trigger collisions play the wall sound and spend count, and retire the ball once count
    /// is zero.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        SoundMgr.instance.PlaySFX(1f, reflectToWallSound);

        if (count > 0)
        {
            count--;
        }
        else
        {
            DestroyfakeBall(this.gameObject.transform.position);
        }
    }

    /// <summary>
    /// Picks the burst by hitDmg, hides this object from the pool, and detaches the model so it can
    /// linger while this object is deactivated. It then asks the model's FakeBallDisable to clean
    /// up and reattach it later.
    /// </summary>
    public virtual void DestroyfakeBall(Vector2 position)
    {
        if (hitDmg > 0f)
        {
            Instantiate(destroyItemParticle, transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(destroyIllusionParticle, transform.position, Quaternion.identity);
        }

        // The pool lookup skips names containing NOTAVAILABLE until FakeBallDisable renames this
        // object back to READY.
        this.gameObject.name = this.gameObject.name.Replace("READY", "NOTAVAILABLE");

        // After this the model is no longer a child, so deactivating this object below leaves it
        // in the scene; childFakeBallModel still points to it.
        transform.DetachChildren();

        childFakeBallModel.GetComponent<FakeBallDisable>().ScheduleDestroyFakeBall();

        this.gameObject.name = this.gameObject.name.Replace("READY", "NOTREADY");
        gameObject.SetActive(false);
    }
}
