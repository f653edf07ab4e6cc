/*
 * Applies item pickups, hit damage and special shots to a ball, real or fake. OnTriggerEnter2D
 * switches on the touched object's name. Racket and hit-area contacts record which side struck
 * last in isPlayerAttack and spend ignite and poison charges, wall contacts deal damage, and item
 * names start coroutines that reshape the ball's velocity or fire pooled fake balls through
 * ShotFakeBall. Ignite and Poison poll counters that the trigger and collision handlers decrement,
 * and restore currSpeed once their counter runs out. Start reads the controllers from ball, so
 * Awake must resolve ball first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemEffect : MonoBehaviour {
    Transform tr;
    Rigidbody2D rb;

    public PlayerCtrl playerCtrl;
    public EnemyCtrl enemyCtrl;
    public Ball ball;

    /// <summary>
    /// Each flag is true only while its coroutine runs. isPoison also makes a wall hit start poison
    /// on that wall's side.
    /// </summary>
    public bool isIgnite;
    public bool isPoison;

    #region Particle
    [SerializeField]
    GameObject distortionParticle;
    [SerializeField]
    GameObject tornadoParticle;
    public GameObject barrier;
    [SerializeField]
    GameObject poisonParticle;
    [SerializeField]
    GameObject illusionParticle;
    [SerializeField]
    GameObject smokeParticle;
    [SerializeField]
    GameObject smokeParticle2;
    [SerializeField]
    GameObject triangleParticle;
    [SerializeField]
    GameObject igniteParticle;
    [SerializeField]
    GameObject getIgniteParticle;
    [SerializeField]
    GameObject posionParticle;
    [SerializeField]
    GameObject barrierParticle;
    [SerializeField]
    GameObject ShukuChiParticle;
    #endregion

    [SerializeField]
    private AudioClip tornadoSound;
    [SerializeField]
    private AudioClip smokeSound;

    /// <summary>
    /// Seconds the ball crawls at 10% speed before BallSpeed, Triangle, Distortion, Illusion and
    /// Tornado take effect.
    /// </summary>
    float slowTime = 0.5f;
    /// <summary>
    /// Baseline speed that timed effects return the ball to. It is copied, with the acceleration
    /// fields, onto every fake ball.
    /// </summary>
    public float currSpeed;
    public float accelerationNum;
    public float acceleration;
    public float maxSpeed;

    /// <summary>
    /// Set to true by PlayerHitArea or the player's fake racket, and false by the enemy
    /// equivalents. It decides which side heals, which way fake balls aim and which barriers spawn.
    /// </summary>
    public bool isPlayerAttack;

    /// <summary>
    /// Charges left. Each racket or hit-area trigger and each physical collision removes one, and a
    /// wall hit zeroes both.
    /// </summary>
    public int igniteCount;
    public int poisonCount;

    /// <summary>
    /// Ignite sets igniteDmg to 1 and resets it to 0 when its charges end. It is subtracted from HP
    /// on racket and wall contacts.
    /// </summary>
    public int igniteDmg;
    public int poisonDmg;

    /// <summary>
    /// Trigger handling runs only while this is above zero.
    /// </summary>
    public float hitDmg = 1f;

    /// <summary>
    /// Targets Distortion still has to place. A wall hit sets it to 0, which ends the steering
    /// loop.
    /// </summary>
    int remaintarget = 4;
    public GameObject target;
    GameObject DistortionTarget;

    private void Awake() {
        rb = GetComponent<Rigidbody2D>();
        tr = GetComponent<Transform>();
        // A fake ball has no Ball component, so the real ball referenced by its BallFake is used
        // instead. Fakes then heal and damage through the same controllers.
        ball = GetComponent<Ball>(); 
        if (ball == null) {
            ball = GetComponent<BallFake>().ball;
        }
    }
    // Use this for initialization
    void Start () {
        playerCtrl = ball.playerCtrl;
        enemyCtrl = ball.enemyCtrl;
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (hitDmg > 0) {
            // Both plain and "(Clone)" names are listed because Unity appends that suffix to
            // instantiated objects.
            switch (col.gameObject.name) {
                case "EnemyHitArea":
                case "RacketEnemyFake(Clone)":
                    igniteCount--;
                    poisonCount--;
                    isPlayerAttack = false;
                    // Removing the current Distortion target makes the Distortion loop place the
                    // next one.
                    enemyCtrl.enemyCurrHp -= igniteDmg;
                    if (DistortionTarget != null) {
                        Destroy(DistortionTarget.gameObject);
                    }
                    break;
                case "PlayerHitArea":
                case "RacketPlayerFake(Clone)":
                    igniteCount--;
                    poisonCount--;
                    isPlayerAttack = true;
                    playerCtrl.playerCurrHp -= igniteDmg;
                    if (DistortionTarget != null) {
                        Destroy(DistortionTarget.gameObject);
                    }
                    break;
                case "WallPlayer":
                    playerCtrl.playerCurrHp -= igniteDmg;
                    // Zeroing these ends Distortion steering and makes Ignite and Poison finish on
                    // their next frame.
                    remaintarget = 0;
                    igniteCount = 0;
                    poisonCount = 0;
                    if (isPoison) {
                        // A poisoned ball reaching this wall starts poison on the player with
                        // these fixed arguments.
                        playerCtrl.StartPoison(1, 3f, 2);
                    }
                    break;
                case "WallEnemy":
                    enemyCtrl.enemyCurrHp -= igniteDmg;
                    remaintarget = 0;
                    igniteCount = 0;
                    poisonCount = 0;
                    if (isPoison) {
                        enemyCtrl.StartPoison(1, 3f, 2);
                    }
                    break;
                case "ItemSmallLife(Clone)":
                case "ItemSmallLife":
                    Instantiate(posionParticle, tr.position, Quaternion.identity);
                    // Healing goes to whoever touched the ball last: +1 HP here and +2 for the big
                    // item.
                    if (isPlayerAttack) {
                        playerCtrl.playerCurrHp += 1;
                    } else {
                        enemyCtrl.enemyCurrHp += 1;
                    }
                    break;
                case "ItemBigLife(Clone)":
                case "ItemBigLife":
                    Instantiate(posionParticle, tr.position, Quaternion.identity);
                    if (isPlayerAttack) {
                        playerCtrl.playerCurrHp += 2;
                    } else {
                        enemyCtrl.enemyCurrHp += 2;
                    }
                    break;
                case "ItemPoison(Clone)":
                case "ItemPoison":
                    // Poison gets ten charges, against three for Ignite.
                    StartCoroutine(Poison(10));
                    break;
                case "ItemIgnite(Clone)":
                case "ItemIgnite":
                    StartCoroutine(Ignite());
                    break;
                case "ItemTriangle(Clone)":
                case "ItemTriangle":
                    StartCoroutine(Triangle());
                    break;
                case "ItemSmoke(Clone)":
                case "ItemSmoke":
                    StartCoroutine(Smoke());
                    break;
                case "ItemDistortion(Clone)":
                case "ItemDistortion":
                    StartCoroutine(Distortion());
                    break;
                case "ItemIllusion(Clone)":
                case "ItemIllusion":
                    StartCoroutine(Illusion());
                    break;
                case "ItemTornado(Clone)":
                case "ItemTornado":
                    StartCoroutine(Tornado());
                    break;
                case "ItemShukuchi(Clone)":
                case "ItemShukuchi":
                    // Shukuchi and Clone act at once, so they are plain calls rather than
                    // coroutines.
                    Shukuchi();
                    break;
                case "ItemBarrier(Clone)":
                case "ItemBarrier":
                    StartCoroutine(Barrier());
                    break;
                case "ItemClone(Clone)":
                case "ItemClone":
                    Clone();
                    break;
                case "ItemFast(Clone)":
                case "ItemFast":
                    // Fast runs the ball at 1.3 × currSpeed and Slow at 0.5 × currSpeed, each for
                    // ten seconds.
                    StartCoroutine(BallSpeed(1.3f));
                    break;
                case "ItemSlow(Clone)":
                case "ItemSlow":
                    StartCoroutine(BallSpeed(0.5f));
                    break;
            }
        }
        
    }

    /// <summary>
    /// Every physical collision also spends one ignite charge and one poison charge.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col) {
        igniteCount--;
        poisonCount--;
    }

    IEnumerator Ignite() {
        Instantiate(getIgniteParticle, tr.position, Quaternion.identity);
        // The flame is parented to the ball so it follows it until Ignite destroys it.
        GameObject igniteEffect = Instantiate(igniteParticle, tr.position, Quaternion.identity);
        igniteEffect.transform.SetParent(tr);

        rb.velocity = rb.velocity.normalized * 80f;
        igniteCount = 3;
        igniteDmg = 1;
        isIgnite = true;
        // Polls once per frame. For example, three racket hits take igniteCount from 3 to 0, and
        // then speed returns to currSpeed and igniteDmg to 0.
        while (isIgnite) {
            if (igniteCount <= 0) {
                Destroy(igniteEffect);
                isIgnite = false;
                rb.velocity = rb.velocity.normalized * currSpeed;
                igniteDmg = 0;
            }
            yield return null;
        }
    }
    IEnumerator Poison(int count) {
        GameObject poisonEffect = Instantiate(poisonParticle, tr.position, Quaternion.identity);
        poisonEffect.transform.SetParent(tr);
        rb.velocity = rb.velocity.normalized * 80f;
        poisonCount = count;
        isPoison = true;
        // Polls the same way as Ignite but deals no damage. Its effect comes through isPoison at
        // the walls.
        while (isPoison) {
            if (poisonCount <= 0) {
                Destroy(poisonEffect);
                isPoison = false;
                rb.velocity = rb.velocity.normalized * currSpeed;
            }
            yield return null;
        }
    }

    IEnumerator BallSpeed(float changeSpeed) {
        // Wind-up: the ball drops to 10% speed for slowTime seconds.
        rb.velocity *= 0.1f;
        yield return new WaitForSeconds(slowTime);

        rb.velocity *= 5f;
        // Only the direction survives the earlier scaling. With currSpeed 50, Fast gives 65 and
        // Slow gives 25. A zero velocity stays zero.
        rb.velocity = rb.velocity.normalized * currSpeed * changeSpeed;
        yield return new WaitForSeconds(10f);

        // After ten seconds speed returns to currSpeed, even if another speed effect started
        // meanwhile.
        rb.velocity = rb.velocity.normalized * currSpeed;
    }

    IEnumerator Triangle() {
        rb.velocity *= 0.1f;
        yield return new WaitForSeconds(slowTime);
        rb.velocity *= 5f;

        Instantiate(triangleParticle, tr.position, Quaternion.identity);

        float minx = 0;
        float maxx = 0;

        // A player-side hit aims the fakes upward (45–135°), and an enemy-side hit aims them
        // downward (225–315°).
        if (isPlayerAttack) {
            minx = 45;
            maxx = 135;
        } else if (!isPlayerAttack) {
            minx = 225;
            maxx = 315;
        }

        for (int i = 0; i < 2; i++) {
            float degrees = Random.Range(minx, maxx);
            float radians = Mathf.Deg2Rad * degrees;
            float cosX = Mathf.Cos(radians);
            float sinY = Mathf.Sin(radians);

            // Each of the two fakes moves at 40–60% of currSpeed. Type 0 selects the triangle
            // settings.
            Vector2 fakeBallVelocity =  new Vector2(cosX, sinY).normalized * Random.Range(0.4f, 0.6f) * currSpeed;
            ShotFakeBall(tr.position, fakeBallVelocity, 0);
        }
        yield return null;
    }

    IEnumerator Smoke() {
        Instantiate(smokeParticle, tr.position, Quaternion.identity);
        // The ball is halted and its first child hidden while the smoke plays. Both are restored
        // at the end.
        rb.velocity = Vector2.zero;
        tr.GetChild(0).gameObject.SetActive(false);
        float minx = 0;
        float maxx = 0;
        float cosX = 0;
        float sinY = 0;
        if (isPlayerAttack) {
            minx = 45;
            maxx = 135;
        } else if (!isPlayerAttack) {
            minx = 225;
            maxx = 315;
        }

        // Integer Random.Range excludes its maximum, so this waits either 1 or 2 seconds.
        yield return new WaitForSeconds(Random.Range(1, 3));

        if (isPlayerAttack) {
            // The hidden ball is moved to a random point at y −12..−2 after a player hit, or y
            // 2..12 after an enemy hit.
            tr.position = new Vector3(Random.Range(-10, 10), Random.Range(-12f, -2f), tr.position.z);
        } else {
            tr.position = new Vector3(Random.Range(-10, 10), Random.Range(2f, 12f), tr.position.z);
        }
        for (int i = 0; i < 2; i++) {
           

            float degrees = Random.Range(minx, maxx);
            float radians = Mathf.Deg2Rad * degrees;
            cosX = Mathf.Cos(radians);
            sinY = Mathf.Sin(radians);

            Vector2 fakeBallVelocity = new Vector2(cosX, sinY).normalized * currSpeed;
            float fakeBallPosX = Random.Range(-10, 10);
            float fakeBallPosY = 0;
            if (isPlayerAttack) {
                fakeBallPosY = Random.Range(-12f, -2f);
            } else {
                fakeBallPosY = Random.Range(2f, 12f);
            }
            // A smoke puff marks each fake ball's spawn point 0.2 s before it fires.
            Instantiate(smokeParticle2, new Vector2(fakeBallPosX, fakeBallPosY), Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            SoundMgr.instance.PlaySFX(1, smokeSound);
            ShotFakeBall(new Vector2(fakeBallPosX, fakeBallPosY), fakeBallVelocity, 1);

            yield return new WaitForSeconds(Random.Range(1f, 2f));
        }
        Instantiate(smokeParticle2, tr.position, Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        SoundMgr.instance.PlaySFX(1, smokeSound);
        tr.GetChild(0).gameObject.SetActive(true);
        // cosX and sinY still hold the second fake's angle, so the real ball reappears heading the
        // same way at currSpeed.
        rb.velocity = new Vector2(cosX, sinY).normalized * currSpeed;
    }
    IEnumerator Distortion() {
        rb.velocity *= 0.1f;
        yield return new WaitForSeconds(slowTime);

        // This 90 magnitude is replaced by currSpeed on the first steering frame.
        rb.velocity = rb.velocity.normalized * 90f;
        Instantiate(distortionParticle, tr.position, Quaternion.identity);
        // Proportional steering: each frame the velocity moves by the gain times ((target −
        // position) − velocity), then is rescaled to currSpeed.
        float initKProportionalConst = 0.027f;
        float currkProportionalConst = initKProportionalConst;
        Vector2 desiredVelocity = Vector2.zero;
        Vector2 error = Vector2.zero;

        float targetPos = 0f;
        remaintarget = 2;

        if (isPlayerAttack) {
            targetPos = 55f;
        } else {
            targetPos = -55f;
        }

        // The first target sits beside the court at x ±20.5. Choosing the right side also starts
        // the gain at 0.9, which turns the ball almost straight toward it.
        int firstTarget = Random.Range(0, 2);
        if (firstTarget == 1) {
            currkProportionalConst = 0.9f;
            DistortionTarget = Instantiate(target, new Vector3(20.5f, Random.Range(-10f, 10f), 0f), tr.rotation);
        } else if (firstTarget == 0) {
            DistortionTarget = Instantiate(target, new Vector3(-20.5f, Random.Range(-10f, 10f), 0f), tr.rotation);
        }


        // The loop runs until remaintarget reaches 0, either by counting down below or through a
        // wall hit.
        while (remaintarget > 0) {
            if (DistortionTarget != null) {
                desiredVelocity = DistortionTarget.transform.position - tr.position;
                error = desiredVelocity - rb.velocity;
                Vector2 steeringForce = error * currkProportionalConst;
                rb.velocity = steeringForce + rb.velocity;
                rb.velocity = rb.velocity.normalized * currSpeed;
            } else {
                yield return new WaitForSeconds(0.1f);
                currkProportionalConst = initKProportionalConst;
                DistortionTarget = Instantiate(target, new Vector3(Random.Range(-17f, 17f), targetPos, 0f), tr.rotation);
                remaintarget--;
            }
            // The gain grows by 0.0027 per frame, so 0.027 becomes 0.054 after ten frames and the
            // turn tightens.
            currkProportionalConst = currkProportionalConst + 0.0027f;

            yield return null;
        }
    }

    IEnumerator Illusion() {
        rb.velocity *= 0.1f;
        yield return new WaitForSeconds(slowTime);
        Instantiate(illusionParticle, tr.position, Quaternion.identity);

        // The real ball carries on at speed 80 alongside the two fakes.
        rb.velocity = rb.velocity.normalized * 80f;
        float minx = 0;
        float maxx = 0;


        if (isPlayerAttack) {
            minx = 30;
            maxx = 75;
        } else if (!isPlayerAttack) {
            minx = 285;
            maxx = 330;
        }

        float degrees = Random.Range(minx, maxx);
        // Convert from degrees to radians
        float radians = Mathf.Deg2Rad * degrees;
        float cosX = Mathf.Cos(radians);
        float sinY = Mathf.Sin(radians);
        Vector2 fakeBallVelocity = new Vector2(cosX, sinY).normalized * 80;
        // Type 2 gives zero damage, a yellow trail and a count of 6.
        ShotFakeBall(tr.position, fakeBallVelocity, 2);

        // 180 − degrees mirrors the angle across the vertical axis: 40° becomes 140°, and 300°
        // becomes −120° (240°).
        degrees = 180 - degrees;
        radians = Mathf.Deg2Rad * degrees;
        cosX = Mathf.Cos(radians);
        sinY = Mathf.Sin(radians);
        fakeBallVelocity = new Vector2(cosX, sinY).normalized * 80;
        ShotFakeBall(tr.position, fakeBallVelocity, 2);
        yield return null;
    }
    IEnumerator Tornado() {
        rb.velocity *= 0.1f;
        yield return new WaitForSeconds(slowTime);

        // After the 10% slowdown, multiplying by 7 leaves 70% of the original velocity. That value
        // is saved, the ball waits still, and the saved value is restored at the end.
        rb.velocity = rb.velocity * 7f;
        Vector2 tmpVector = rb.velocity;
        rb.velocity = Vector2.zero;

        Instantiate(tornadoParticle, tr.position, Quaternion.identity);

        float minx = 0;
        float maxx = 0;
        if (isPlayerAttack) {
            minx = 60;
            maxx = 120;
        } else if (!isPlayerAttack) {
            minx = 240;
            maxx = 300;
        }

        float degrees = 0;
        float radians = 0;
        float cosX = 0;
        float sinY = 0;
        // Each pass fires 10 fakes in 4° steps. After a player hit that is 60°, 64° … 96°, then
        // 120°, 116° … 84°. Two passes fire 40 fakes at speed 95 over about 4 seconds.
        int tornadoNum = 10;
        SoundMgr.instance.PlaySFX(1f, tornadoSound);
        for (int j = 0; j < 2; j++) {
            for (int i = 0; i < tornadoNum; i++) {
                degrees = minx + 4 * i;
                radians = Mathf.Deg2Rad * degrees;
                cosX = Mathf.Cos(radians);
                sinY = Mathf.Sin(radians);

                Vector2 fakeBallVelocity = new Vector2(cosX, sinY).normalized * 95f;
                ShotFakeBall(tr.position, fakeBallVelocity, 3);
                yield return new WaitForSeconds(0.1f);
            }
            for (int i = 0; i < tornadoNum; i++) {
                degrees = maxx;
                degrees = degrees - 4 * i;
                radians = Mathf.Deg2Rad * degrees;
                cosX = Mathf.Cos(radians);
                sinY = Mathf.Sin(radians);

                Vector2 fakeBallVelocity = new Vector2(cosX, sinY).normalized * 95f;
                ShotFakeBall(tr.position, fakeBallVelocity, 3);
                yield return new WaitForSeconds(0.1f);
            }
        }
        rb.velocity = tmpVector;
    }

    IEnumerator Barrier() {
        Quaternion barrierRotation = Quaternion.Euler(0, 0, 90);
        GameObject barrierObj;

        // Three barriers appear 0.2 s apart. After an enemy hit they sit at y 25, x = 8, 0, −8,
        // tagged ENEMYBARRIER. After a player hit they sit at y −25, x = −8, 0, 8, tagged
        // PLAYERBARRIER.
        if (!isPlayerAttack) {
            for (int i = 3; i > 0; i--) {
                Vector3 barrierPosition = new Vector3(-16 + i * 8, 25f, -2.2f);
                Instantiate(barrierParticle, barrierPosition, Quaternion.identity);
                barrierObj = Instantiate(barrier, barrierPosition, barrierRotation);
                barrierObj.tag = "ENEMYBARRIER";
                yield return new WaitForSeconds(0.2f);
            }
        } else if (isPlayerAttack) {
            for (int i = 3; i > 0; i--) {
                Vector3 barrierPosition = new Vector3(16 - i * 8, -25f, -2.2f);
                Instantiate(barrierParticle, barrierPosition, Quaternion.identity);
                barrierObj = Instantiate(barrier, barrierPosition, barrierRotation);
                barrierObj.tag = "PLAYERBARRIER";
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    /// <summary>
    /// Enables and flags the fourth child of the active racket, then spawns a particle at it. The
    /// player's racket index comes from the saved "Equipment" preference, and the enemy's from
    /// StageMgr.stageNum.
    /// </summary>
    void Shukuchi() {

        if (isPlayerAttack == true) {
            playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).gameObject.SetActive(true);
            Instantiate(ShukuChiParticle, playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).transform.position, Quaternion.identity);
            playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).GetComponent<FakeRacketCtrl>().isShukuchiOn = true;
        } else if (isPlayerAttack == false) {
            enemyCtrl.tr.GetChild(StageMgr.stageNum).GetChild(3).gameObject.SetActive(true);
            Instantiate(ShukuChiParticle, enemyCtrl.tr.GetChild(StageMgr.stageNum).GetChild(3).transform.position, Quaternion.identity);
            enemyCtrl.tr.GetChild(StageMgr.stageNum).GetChild(3).GetComponent<FakeRacketCtrl>().isShukuchiOn = true;
        }
    }

    /// <summary>
    /// Uses the same racket lookup as Shukuchi. On the player side it also enables the fake
    /// racket's first two children.
    /// </summary>
    void Clone() {
        if (isPlayerAttack == true) {
            playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).gameObject.SetActive(true);
            playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).gameObject.GetComponent<FakeRacketCtrl>().isCloneOn = true;
            playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).GetChild(0).gameObject.SetActive(true);
            playerCtrl.tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetChild(3).GetChild(1).gameObject.SetActive(true);
        } else if (isPlayerAttack == false) {
            enemyCtrl.tr.GetChild(StageMgr.stageNum).GetChild(3).gameObject.SetActive(true);
            enemyCtrl.tr.GetChild(StageMgr.stageNum).GetChild(3).GetComponent<FakeRacketCtrl>().isCloneOn = true;
        }
    }

    /// <summary>
    /// Parameters and position are set before activation and the velocity after it, so the pooled
    /// ball starts with its new settings.
    /// </summary>
    public void ShotFakeBall(Vector2 fetchPosition, Vector2 velocity, int type) {
        GameObject newFakeBall = FetchFakeBall(fetchPosition);
        SetFakeBallParameter(newFakeBall, type);
        newFakeBall.SetActive(true);
        newFakeBall.GetComponent<Rigidbody2D>().velocity = velocity;
    }

    GameObject FetchFakeBall(Vector2 fetchPosition) {
        GameObject newFakeBall = FakeBallPoolMgr.instance.GetUsableFakeBallFromPool();
        // Only x and y are taken from the input. Every fake sits at z −1.84.
        newFakeBall.transform.position = new Vector3(fetchPosition.x, fetchPosition.y, -1.84f);
        return newFakeBall;
    }

    /// <summary>
    /// Unknown types keep the defaults: count 5, damage 1, size 3, dark red and no trail. Every
    /// type inherits this ball's speed and acceleration values.
    /// </summary>
    BallFake SetFakeBallParameter(GameObject newFakeBall, int type) {
        int count = 5;
        float damage = 1f;
        float ballSize = 3f;
        bool hasTrail = false;
        Color color = new Color(0.5f, 0f, 0.1f);

        switch (type) {
            case 0://triangle
                count = 100000;
                damage = 1;
                ballSize = 3;
                hasTrail = false;
                color = Color.white;
                break;
            case 1://smoke
                count = 100000;
                damage = 1;
                ballSize = 3;
                hasTrail = false;
                color = Color.white;
                break;
            case 2://illusion
                count = 6;
                damage = 0;
                ballSize = 3;
                hasTrail = true;
                color = new Color(1f, 1f, 0f);
                break;
            case 3://tornado
                count = 2;
                damage = 0.2f;
                ballSize = 2f;
                hasTrail = false;
                color = Color.red;
                break;
        }

        BallFake ballFake = newFakeBall.GetComponent<BallFake>();
        ballFake.currSpeed = currSpeed;
        ballFake.acceleration = acceleration;
        ballFake.accelerationNum = accelerationNum;
        ballFake.maxSpeed = maxSpeed;

        ballFake.ballSize = ballSize;
        ballFake.count = count;
        ballFake.hitDmg = damage;
        ballFake.hasTrail = hasTrail;
        ballFake.color = color;

        return ballFake;
    }
}
