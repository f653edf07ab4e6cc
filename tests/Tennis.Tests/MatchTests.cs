/*
 * Drives whole tennis matches frame by frame through the World test base and asserts the visible
 * outcome of each game rule: stage setup and intros, the serve, rally physics, point loss, death
 * and victory, items, fake balls, barriers, saved progress and sound. Each test starts with Match,
 * usually waits for the serve with UntilServe, then either simulates collisions through
 * Engine.Contact or advances time with Engine.Frames. The small static helpers look objects up by
 * name on every access, so they always see the current scene state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : World
{
    /// <summary>
    /// GameObject.Find returns null for inactive or destroyed objects, which several tests rely on
    /// to check that panels, balls or items are absent.
    /// </summary>
    static GameObject Go(string name) => GameObject.Find(name);
    /// <summary>
    /// Looked up again on each use, so it fails once the ball object has been destroyed at the end
    /// of a match.
    /// </summary>
    static Ball B => Go("Ball").GetComponent<Ball>();
    static float Speed => (float)System.Math.Sqrt(B.rb.velocity.sqrMagnitude);
    /// <summary>
    /// Counts how many times a clip with this name went through the source's played log, so repeats
    /// are counted separately.
    /// </summary>
    static int Played(AudioSource s, string clip) => s.played.Count(c => c.name == clip);
    static int Sfx(string clip) => Played(SoundMgr.instance.sfxSource, clip);
    static PlayerCtrl Pc => Go("Player").GetComponent<PlayerCtrl>();
    static EnemyCtrl Ec => Go("Enemy").GetComponent<EnemyCtrl>();
    /// <summary>
    /// Simulates one collision between the live ball and the named object.
    /// </summary>
    static void Hit(string other) => Engine.Contact(Go("Ball"), Go(other));
    /// <summary>
    /// Instantiates a fresh copy of the named prefab from ItemMgr's item list, so the live drop
    /// timer is not involved.
    /// </summary>
    static GameObject Item(string name) => Object.Instantiate(Go("StageMgr").GetComponent<ItemMgr>().items.First(i => i.name == name));
    /// <summary>
    /// Touches the ball with a new item copy. The item's effect depends on which side hit the ball
    /// last.
    /// </summary>
    static void Use(string name) => Engine.Contact(Go("Ball"), Item(name));
    /// <summary>
    /// Returns the indices of the active children only; for example, { 0, 2 } means children 0 and
    /// 2 are shown and child 1 is hidden.
    /// </summary>
    static int[] Shown(Transform t) => Enumerable.Range(0, t.childCount).Where(i => t.GetChild(i).gameObject.activeSelf).ToArray();

    [Fact]
    public void StageShowsItsEnemyCourtAndRacketThenPlaysTheIntrosAndServes()
    {
        // Stage 3 with racket 2. Child index 3 of Enemy and Court and child index 2 of Player are
        // expected to be the only ones shown.
        Match(3, 2);
        Engine.Frames(2);
        Transform enemy = Go("Enemy").transform.GetChild(3), player = Go("Player").transform.GetChild(2);
        Assert.Equal(new[] { 3 }, Shown(enemy.parent));
        Assert.Equal(new[] { 3 }, Shown(Go("Court").transform));
        Assert.Equal(new[] { 2 }, Shown(player.parent));
        // By frame 82 the player intro has run, and the intro music has started twice, but the
        // match is still not started.
        Engine.Frames(80);
        Assert.True(Go("StageMgr").GetComponent<StageMgr>().isPlayedPlayerIntro);
        Assert.Equal(new[] { "Play" }, player.GetChild(0).GetComponent<Animator>().triggers);
        Assert.Equal(new[] { 1 }, Shown(player));
        Assert.Equal(2, Played(SoundMgr.instance.bgmSource, "introSound"));
        Assert.False(StageMgr.isStart);
        Engine.Frames(20);
        // Twenty frames later the enemy intro model is expected to have moved out past local z 1.
        Assert.True(enemy.GetChild(0).GetChild(0).localPosition.z > 1f);
        UntilServe();
        Assert.Equal(new[] { "Play" }, enemy.GetChild(0).GetComponent<Animator>().triggers);
        Assert.Equal(new[] { 1 }, Shown(enemy));
        Assert.True(StageMgr.isStart && StageMgr.isReadyToStart);
        // The serve is expected to launch at speed 40 toward the enemy side, which is positive y.
        Assert.Equal(40f, Speed, 3);
        Assert.True(B.rb.velocity.y > 0);
    }

    [Fact]
    public void RallyBouncesOffBothRacketsAndTheSideWallsWithSwingsAndSounds()
    {
        Match(0);
        UntilServe();
        // The direction is captured before the frame, because the enemy starts chasing at speed 30
        // along it on the next frame.
        Vector2 toBall = (Go("Ball").transform.position - Go("Enemy").transform.position).normalized;
        Engine.Frames(1);
        Assert.Equal(toBall.x * 30f, Ec.GetComponent<Rigidbody2D>().velocity.x, 1);
        Animator enemyAtk = Go("EnemyHitArea").GetComponent<Animator>(), playerAtk = Go("PlayerHitArea").GetComponent<Animator>();
        // The player hit area sits at a fixed y of -25, while the enemy hit area follows the
        // enemy's y.
        Assert.Equal(-25f, playerAtk.transform.position.y);
        Assert.Equal(Ec.transform.position.y, enemyAtk.transform.position.y);
        Hit("EnemyHitArea");
        Assert.True(B.rb.velocity.y < 0);
        Assert.Single(enemyAtk.triggers, t => t.StartsWith("attack"));
        Hit("PlayerHitArea");
        Assert.True(B.rb.velocity.y > 0);
        Assert.Single(playerAtk.triggers, t => t.StartsWith("attack"));
        // A player swing is expected to set the attack animation speed to 1.4.
        Assert.Equal(1.4f, playerAtk.speed, 3);
        Assert.Equal(2, Sfx("swingSound"));
        Assert.Equal(2, Sfx("reflectSound"));
        float vx = B.rb.velocity.x;
        Hit("WallLeft");
        // A side wall only flips the x velocity and plays its own reflect sound.
        Assert.Equal(-vx, B.rb.velocity.x);
        Assert.Equal(1, Sfx("reflectToWallSound"));
        Go("EnemyHitArea").GetComponent<EnemyAtkAnimCtrl>().PlayEnemyBGM();
        Assert.Equal("enemyBGM", SoundMgr.instance.bgmSource.clip.name);
        // A single touch at screen point (810, 500) is expected to move the player to x 8.5 on the
        // next frame.
        Input.touchCount = 1;
        Input.touchPosition = new Vector2(810, 500);
        Engine.Frames(1);
        Assert.Equal(8.5f, Pc.transform.position.x, 3);
    }

    [Fact]
    public void AWallCostsThatSideAPointShownInRedWithBloodAndServesAgain()
    {
        Match(0);
        UntilServe();
        Hit("WallEnemy");
        // The point ends the rally at once: the ball is stopped and both the restart and start
        // flags are cleared.
        Assert.False(Ball.isReStart || StageMgr.isStart);
        Assert.Equal(Vector2.zero, B.rb.velocity);
        Engine.Frames(1);
        Text enemyHp = Ec.txtEnemyHp, playerHp = Pc.txtPlayerHp;
        // The enemy loses 20 → 19 and the HP text turns opaque red. After 50 frames it fades to
        // white at alpha 0.1 and the ball is served again.
        Assert.Equal(("19", new Color(1, 0, 0, 1)), (enemyHp.text, enemyHp.color));
        Assert.Equal("blood/blood", Go("BloodEnemy").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, Sfx("getDmgSound"));
        Engine.Frames(50);
        Assert.True(Ball.isReStart && B.rb.velocity.y > 0);
        Assert.Equal(new Color(1, 1, 1, 0.1f), enemyHp.color);
        Hit("WallPlayer");
        Engine.Frames(1);
        Assert.Equal(("19", new Color(1, 0, 0, 1)), (playerHp.text, playerHp.color));
        Assert.True(Go("BloodPlayer").activeSelf);
        Assert.Equal(2, Sfx("getDmgSound"));
        // Only the player's point loss is expected to vibrate.
        Assert.Equal(1, Handheld.vibrations);
        Engine.Frames(50);
        Assert.True(Ball.isReStart && B.rb.velocity.y < 0);
    }

    /// <summary>
    /// Unity names instantiated copies "&lt;name&gt;(Clone)", so this finds the single dropped
    /// item, if there is one.
    /// </summary>
    static GameObject Dropped => Scenes.itemNames.Select(n => Go(n + "(Clone)")).SingleOrDefault(g => g != null);

    [Fact]
    public void ItemMgrDropsAnItemThatTheBallUses()
    {
        Match(0);
        // No item has dropped after 245 frames, but one has after 400.
        Engine.Frames(245);
        Assert.Null(Dropped);
        Engine.Frames(155);
        GameObject item = Dropped;
        UntilServe();
        ItemMgr items = Go("StageMgr").GetComponent<ItemMgr>();
        Assert.True(items.isThereItem);
        Hit(item.name);
        Assert.False(item.activeSelf || items.isThereItem);
        Assert.Equal(1, Sfx("itemSound"));
        Assert.NotNull(Go("Particle(Clone)"));
        // After an item is used, a new one is expected to drop within 400 frames.
        Engine.Frames(400);
        Assert.NotNull(Dropped);
    }

    [Fact]
    public void TwentyPointsWinTheStageStoreItAndShowTheVictoryPanel()
    {
        Match(3);
        UntilServe();
        // Each of the 20 wall hits costs the enemy one point. The inner loop waits up to 100
        // frames for the re-serve, so the next hit lands during play.
        for (int i = 0; i < 20; i++)
        {
            Hit("WallEnemy");
            for (int f = 0; f < 100 && !Ball.isReStart; f++) Engine.Frames(1);
        }
        Assert.True(Ec.isDeath && !StageMgr.isStart);
        Assert.Equal("00", Ec.txtEnemyHp.text);
        Engine.Frames(1);
        Assert.Null(Go("Ball"));
        Assert.False(SoundMgr.instance.bgmSource.isPlaying);
        // Clearing stage index 3 saves 4 under "PSCN".
        Assert.Equal(4, PlayerPrefs.GetInt("PSCN"));
        Transform death = Go("Enemy").transform.GetChild(3).GetChild(2);
        Assert.True(death.gameObject.activeSelf);
        Engine.Frames(60);
        Assert.Equal(new[] { "Play" }, death.GetComponent<Animator>().triggers);
        Assert.Equal(1, Sfx("hp0Sound"));
        Assert.Equal(1, Sfx("deathSounds"));
        // The death animation gets Play after 60 frames and Stop within 300 more; then the victory
        // panel shows and time is frozen at scale 0.
        Engine.Frames(300);
        Assert.Equal(new[] { "Play", "Stop" }, death.GetComponent<Animator>().triggers);
        Assert.Equal(new[] { 0 }, Shown(Go("Pnl_Victory").transform));
        Assert.Null(Go("Pnl_Defeated"));
        Assert.Equal("victorySound", SoundMgr.instance.bgmSource.clip.name);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void LosingAllHpShowsTheDeathThenTheDefeatPanelThenGoesToMain()
    {
        Match(0);
        UntilServe();
        // Setting HP to 0 directly is enough for the death check on the next frame.
        Pc.playerCurrHp = 0;
        Engine.Frames(1);
        Assert.True(Pc.isDeath && !StageMgr.isStart);
        Engine.Frames(1);
        Assert.Null(Go("Ball"));
        Assert.Equal(-32.79f, Pc.transform.position.y, 3);
        Transform racket = Pc.transform.GetChild(0);
        Assert.Equal(new[] { 2 }, Shown(racket));
        // The product is 1 only if each of the two sounds played exactly once.
        Assert.Equal(1, Sfx("deathSound") * Sfx("hp0Sound"));
        Assert.False(SoundMgr.instance.bgmSource.isPlaying);
        // The defeat panel is still absent after 248 more frames and appears on the following
        // frame, together with the racket death animation.
        Engine.Frames(248);
        Assert.Null(Go("Pnl_Defeated"));
        Engine.Frames(1);
        Assert.Equal(new[] { "Play" }, racket.GetChild(2).GetComponent<Animator>().triggers);
        GameObject defeated = Go("Pnl_Defeated");
        Assert.Equal(new[] { 0, 2 }, Shown(defeated.transform));
        Assert.True(defeated.transform.GetChild(2).GetComponent<Animator>().bools["OnDead"]);
        Assert.Null(Go("Pnl_Victory"));
        Assert.Equal(1, Sfx("defeatedSound"));
        // About 245 frames after the panel, the loading scene is shown, and 10 frames later the
        // Main scene.
        Engine.Frames(245);
        Assert.Equal("scLoding", Engine.scene);
        Engine.Frames(10);
        Assert.Equal("Main", Engine.scene);
    }

    [Fact]
    public void SoundKeepsTheLobbySettingsPlaysEffectsOnlyWhileOnAndSwapsTheBgmOnce()
    {
        Title();
        SoundMgr sound = SoundMgr.instance;
        // Effects are switched off in the lobby before the match. The same SoundMgr instance must
        // then carry into the match.
        sound.IsSoundEffectOn = false;
        Match(0);
        UntilServe();
        Assert.Same(sound, SoundMgr.instance);
        // With effects off, "sfx" is expected to hold 1; after switching them on it holds 0.
        Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
        Hit("EnemyHitArea");
        Hit("WallLeft");
        Assert.Empty(sound.sfxSource.played);
        EnemyAtkAnimCtrl atk = Go("EnemyHitArea").GetComponent<EnemyAtkAnimCtrl>();
        // A second call while the enemy music is already playing must not restart it. Only after
        // StopBGM does a call play it again.
        atk.PlayEnemyBGM();
        atk.PlayEnemyBGM();
        Assert.Equal(1, Played(sound.bgmSource, "enemyBGM"));
        Assert.True(sound.bgmSource.isPlaying && sound.bgmSource.loop);
        sound.StopBGM();
        atk.PlayEnemyBGM();
        Assert.Equal(2, Played(sound.bgmSource, "enemyBGM"));
        sound.IsSoundEffectOn = true;
        Hit("PlayerHitArea");
        // The player hit is expected to log the reflect sound before the swing sound.
        Assert.Equal(new[] { "reflectSound", "swingSound" }, sound.sfxSource.played.Select(c => c.name));
        Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
    }

    [Fact]
    public void AttackAnimationsIgnoreTheBallDuringTheReadyWaitAndAnEnemyWithNoIntroServesAtOnce()
    {
        Match(0);
        Engine.Frames(2);
        // An extra enemy child with an animation controller but no intro is attached during the
        // ready wait. The serve is then expected within 50 frames.
        GameObject noIntro = new GameObject("Enemy11");
        noIntro.AddComponent<EnemyAnimCtrl>();
        noIntro.transform.SetParent(Go("Enemy").transform);
        Assert.True(StageMgr.isReadyToStart);
        Engine.Frames(50);
        Assert.True(Ball.isReStart && StageMgr.isStart);
        while (Go("EnemyHitArea") == null) Engine.Frames(1);
        Assert.False(Ball.isReStart);
        Animator enemyAtk = Go("EnemyHitArea").GetComponent<Animator>(), playerAtk = Go("PlayerHitArea").GetComponent<Animator>();
        // While Ball.isReStart is false after the hit areas appear, and before the serve, hits
        // trigger no swing animations or sounds.
        Hit("EnemyHitArea");
        Hit("PlayerHitArea");
        Assert.Empty(enemyAtk.triggers.Concat(playerAtk.triggers));
        Assert.Equal(0, Sfx("swingSound"));
        // After the serve, each of the same two hits triggers one attack animation and one swing
        // sound.
        UntilServe();
        Hit("EnemyHitArea");
        Hit("PlayerHitArea");
        Assert.Equal(2, enemyAtk.triggers.Concat(playerAtk.triggers).Count());
        Assert.Equal(2, Sfx("swingSound"));
    }

    [Fact]
    public void TheBounceFollowsTheHitPointAndSpeedsUpEveryThirdHitToTheMax()
    {
        Match(5);
        UntilServe();
        B.maxSpeed = 52f;
        GameObject enemyHit = Go("EnemyHitArea");
        // The ball is one unit right of the enemy's hit area. The enemy's shot goes down, so a
        // ratio of -0.3 means a small x component going right.
        Go("Ball").transform.position = enemyHit.transform.position + new Vector3(1, 0, 0);
        Hit("EnemyHitArea");
        // A hit right of centre on the enemy side is expected to trigger a "turnAttack" animation
        // instead of a plain attack.
        Assert.Equal(-0.3f, B.rb.velocity.x / B.rb.velocity.y, 3);
        Assert.Single(enemyHit.GetComponent<Animator>().triggers, t => t.StartsWith("turnAttack"));
        var speeds = new System.Collections.Generic.List<float> { Speed };
        Go("Ball").transform.position = enemyHit.transform.position + new Vector3(-10, 0, 0);
        Hit("EnemyHitArea");
        // Ten units left gives a ratio of 2, with x going left. This is not ten times the 0.3 seen
        // for one unit.
        Assert.Equal(2f, B.rb.velocity.x / B.rb.velocity.y, 3);
        // Records the speed after hits 2 to 12 and makes 10 more alternating hits, for 12 hits in
        // all with speeds[k] taken after hit k+1.
        for (int i = 0; i < 11; i++)
        {
            speeds.Add((float)System.Math.Round(Speed, 3));
            if (i < 10) Hit(i % 2 == 0 ? "PlayerHitArea" : "EnemyHitArea");
        }
        // Speed rises by 5 on hits 4, 7 and 10: 40, then 45, then 50. The rise to 55 is capped at
        // the maxSpeed of 52 set above.
        Assert.Equal(new[] { 40f, 40, 40, 45, 45, 45, 50, 50, 50, 52, 52, 52 }, speeds);
    }

    [Fact]
    public void TheEnemyChasesTheNearestRisingBallBelowItElseTheCentreWithinTheCourt()
    {
        Match(0);
        UntilServe();
        Rigidbody2D enemy = Ec.GetComponent<Rigidbody2D>();
        Hit("EnemyHitArea");
        // After the enemy hits the ball away downward, no rising ball is below it, so it heads for
        // the court centre at speed 30.
        Vector2 toCentre = (Vector2.zero - enemy.position).normalized * 30f;
        Engine.Frames(1);
        Assert.Equal(toCentre.y, enemy.velocity.y, 3);
        // Three rising fake balls are shot. The one at (0, 40) is above the enemy at y 25, and (8,
        // 5) is nearer than (-8, -10), so the enemy chases (8, 5).
        foreach (Vector2 at in new[] { new Vector2(-8, -10), new Vector2(8, 5), new Vector2(0, 40) })
            Go("Ball").GetComponent<ItemEffect>().ShotFakeBall(at, new Vector2(0, 1), 0);
        // The enemy's y is expected to stay at 25, so only its x follows the target.
        Vector2 toNearest = (new Vector2(8, 5) - enemy.position).normalized * 30f;
        Engine.Frames(1);
        Assert.Equal(toNearest.x, enemy.velocity.x, 2);
        Assert.Equal(25f, enemy.position.y);
        // An enemy placed at x 30 is expected back inside the court, between x 16 and 17, after
        // one frame.
        enemy.position = new Vector2(30, 25);
        Engine.Frames(1);
        Assert.InRange(enemy.position.x, 16f, 17f);
        Input.touchCount = 1;
        // A touch far to the left is expected to put the player at the court edge, x -17.
        Input.touchPosition = new Vector2(-500, 0);
        Engine.Frames(1);
        Assert.Equal(-17f, Pc.transform.position.x);
    }

    [Fact]
    public void PointsSpareTheSurvivorOfADeadSideAndVibrateOnlyWhenOn()
    {
        Match(0);
        UntilServe();
        // With vibration off, a point still costs HP and plays the damage sound, but there is no
        // vibration.
        SoundMgr.instance.isVibrationOn = false;
        Hit("WallPlayer");
        Engine.Frames(1);
        Assert.Equal(19f, Pc.playerCurrHp);
        Assert.Equal(1, Sfx("getDmgSound"));
        Assert.Equal(0, Handheld.vibrations);
        // While one side is flagged dead, wall hits cost neither side a point.
        Ec.isDeath = true;
        Hit("WallPlayer");
        Assert.Equal(19f, Pc.playerCurrHp);
        Ec.isDeath = false;
        Pc.isDeath = true;
        Hit("WallEnemy");
        Assert.Equal(20f, Ec.enemyCurrHp);
    }

    [Fact]
    public void LifeItemsHealTheSideThatHitLastInGreen()
    {
        Match(0);
        UntilServe();
        // The player hit last, so the small life item heals the player 20 → 21. The enemy's later
        // hit makes the big life item heal it 20 → 22, both shown in green.
        Hit("PlayerHitArea");
        Use("ItemSmallLife");
        Hit("EnemyHitArea");
        Use("ItemBigLife");
        Engine.Frames(1);
        Assert.Equal(("21", new Color(0, 1, 0, 1)), (Pc.txtPlayerHp.text, Pc.txtPlayerHp.color));
        Assert.Equal(("22", new Color(0, 1, 0, 1)), (Ec.txtEnemyHp.text, Ec.txtEnemyHp.color));
    }

    [Fact]
    public void PoisonTicksOnTheSideItReaches()
    {
        Match(0);
        UntilServe();
        Use("ItemPoison");
        Assert.Equal(80f, Speed, 3);
        // Poison doubles the serve speed to 80. It costs the side that takes the point 1 HP at
        // once, then 1 more after 150 frames and again after 300.
        Hit("WallEnemy");
        Engine.Frames(1);
        Assert.Equal(19f, Ec.enemyCurrHp);
        Assert.Equal("blood/poison", Go("BloodEnemy").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, Sfx("poisonSound"));
        Engine.Frames(150);
        Assert.Equal(18f, Ec.enemyCurrHp);
        Engine.Frames(300);
        Assert.Equal(17f, Ec.enemyCurrHp);
        Assert.Equal(20f, Pc.playerCurrHp);
        // A second poison ball that reaches the player costs 2 HP within 152 frames.
        Use("ItemPoison");
        Hit("WallPlayer");
        Engine.Frames(152);
        Assert.Equal(18f, Pc.playerCurrHp);
        Assert.Equal("blood/poison", Go("BloodPlayer").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void IgniteBurnsWhoeverTouchesTheBallForThreeTouches()
    {
        Match(0);
        UntilServe();
        Use("ItemIgnite");
        Assert.Equal(80f, Speed, 3);
        // The three touches after Ignite are player, enemy and wall. Each side loses exactly one
        // point, and later hits cost nothing.
        Hit("PlayerHitArea");
        Hit("EnemyHitArea");
        Hit("WallLeft");
        Engine.Frames(1);
        Hit("PlayerHitArea");
        Hit("EnemyHitArea");
        Engine.Frames(1);
        Assert.Equal((19f, 19f, "19"), (Pc.playerCurrHp, Ec.enemyCurrHp, Pc.txtPlayerHp.text));
    }

    /// <summary>
    /// Lists the pooled fake balls that are currently active.
    /// </summary>
    static BallFake[] Fakes => FakeBallPoolMgr.fakeBallPool.Where(g => g.activeSelf).Select(g => g.GetComponent<BallFake>()).ToArray();

    [Theory]
    [InlineData("ItemTriangle", 2, 100000, 1f, 3f, 1f, 1f, 1f, false)]
    [InlineData("ItemSmoke", 2, 100000, 1f, 3f, 1f, 1f, 1f, false)]
    [InlineData("ItemIllusion", 2, 6, 0f, 3f, 1f, 1f, 0f, true)]
    [InlineData("ItemTornado", 40, 2, 0.2f, 2f, 1f, 0f, 0f, false)]
    public void ShotItemsTakeFakeBallsOfTheirKindFromThePool(string item, int balls, int count, float dmg, float size, float r, float g, float b, bool trail)
    {
        Match(0);
        UntilServe();
        Use(item);
        Engine.Frames(400);
        Assert.Equal(balls, Fakes.Length);
        // The pool is expected to hold at least 30 balls and to grow to 40 for the tornado.
        Assert.Equal(System.Math.Max(30, balls), FakeBallPoolMgr.fakeBallPool.Count);
        foreach (BallFake f in Fakes)
        {
            Assert.Equal((count, dmg, size, trail), (f.count, f.hitDmg, f.transform.GetChild(0).localScale.x, f.transform.GetChild(0).GetComponent<TrailRenderer>().enabled));
            Assert.Equal(new Color(r, g, b), f.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials[0].color);
            Assert.True(f.rb.velocity.y < 0);
        }
    }

    [Fact]
    public void AFakeBallHurtsRunsOutOfBouncesAndGoesBackToThePool()
    {
        Match(0);
        UntilServe();
        Use("ItemTornado");
        Engine.Frames(26);
        // Pool slots 0 and 1 are the first balls the tornado takes.
        GameObject first = FakeBallPoolMgr.fakeBallPool[0], second = FakeBallPoolMgr.fakeBallPool[1];
        Assert.True(first.activeSelf);
        Engine.Frames(5);
        // A tornado ball hitting the player's wall costs its 0.2 damage: 20 → 19.8.
        Engine.Contact(second, Go("WallPlayer"));
        Assert.Equal(19.8f, Pc.playerCurrHp, 3);
        // Three wall contacts are expected to deactivate the first ball, each with a wall sound;
        // the second ball is already inactive after hitting the player wall.
        for (int i = 0; i < 3; i++) Engine.Contact(first, Go("WallLeft"));
        Assert.False(first.activeSelf || second.activeSelf);
        Assert.Equal(3, Sfx("reflectToWallSound"));
        // The ball stays in the pool for the next 145 frames and is active again within 10 more,
        // with its count back at 2.
        Engine.Frames(145);
        Assert.False(first.activeSelf);
        Engine.Frames(10);
        Assert.True(first.activeSelf && first.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, first.GetComponent<BallFake>().count);
    }

    [Fact]
    public void ABarrierStopsOnlyTheOtherSidesBallAndGoesAtZero()
    {
        Match(0);
        UntilServe();
        // The barrier goes to the player because the player hit last. Three barriers appear at the
        // player's line, y -25.
        Hit("PlayerHitArea");
        Use("ItemBarrier");
        Engine.Frames(25);
        GameObject[] barriers = GameObject.FindGameObjectsWithTag("PLAYERBARRIER");
        Assert.Equal(3, barriers.Length);
        Assert.All(barriers, x => Assert.Equal(-25f, x.transform.position.y));
        // Each contact lowers this barrier's HP by one: 2, then 1. The enemy's ball is reflected
        // back up.
        Engine.Contact(Go("Ball"), barriers[0]);
        Assert.Equal(2f, barriers[0].GetComponent<BarrierCtrl>().currBarrierHp);
        Hit("EnemyHitArea");
        Engine.Contact(Go("Ball"), barriers[0]);
        Assert.Equal(1f, barriers[0].GetComponent<BarrierCtrl>().currBarrierHp);
        Assert.True(B.rb.velocity.y > 0);
        Hit("EnemyHitArea");
        Engine.Contact(Go("Ball"), barriers[0]);
        Engine.Frames(1);
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(barriers[0] == null);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("PLAYERBARRIER").Length);
    }

    [Fact]
    public void CloneAndShukuchiShowTheFakeRacketsForTenSeconds()
    {
        Match(0);
        UntilServe();
        Hit("PlayerHitArea");
        Use("ItemClone");
        Hit("EnemyHitArea");
        Use("ItemShukuchi");
        Engine.Frames(2);
        // Child 3 of each racket holds the fake rackets. Clone shows indices 0 and 1 and doubles
        // the player hit area's x scale, while Shukuchi shows index 2.
        Transform clones = Pc.transform.GetChild(0).GetChild(3), shukuchi = Ec.transform.GetChild(0).GetChild(3);
        Assert.Equal(new[] { 0, 1 }, Shown(clones));
        Assert.Equal(2f, Go("PlayerHitArea").transform.localScale.x);
        Assert.Equal(new[] { 2 }, Shown(shukuchi));
        Engine.Contact(Go("Ball"), clones.GetChild(0).gameObject);
        Assert.True(B.isPlayerAttack && B.rb.velocity.y > 0);
        // The fake rackets are still shown after 499 frames and hidden by frame 502, when the hit
        // area scale is back to 1.
        Engine.Frames(497);
        Assert.True(clones.gameObject.activeSelf && shukuchi.gameObject.activeSelf);
        Engine.Frames(3);
        Assert.False(clones.gameObject.activeSelf || shukuchi.gameObject.activeSelf);
        Assert.Equal(1f, Go("PlayerHitArea").transform.localScale.x);
    }

    [Fact]
    public void ACloneTakenAgainWhileShukuchiHoldsTheFakeRacketsLastsItsTenSeconds()
    {
        Match(0);
        UntilServe();
        Hit("PlayerHitArea");
        Use("ItemClone");
        // Clone at frame 0, Shukuchi at 250 and Clone again at 550. At 650 all three fake rackets
        // are still shown, after the first clone's 500 frames have passed.
        Engine.Frames(250);
        Use("ItemShukuchi");
        Engine.Frames(300);
        Use("ItemClone");
        Engine.Frames(100);
        Assert.Equal(new[] { 0, 1, 2 }, Shown(Pc.transform.GetChild(0).GetChild(3)));
    }

    [Fact]
    public void FastSpeedsTheBallUpForTenSeconds()
    {
        Match(0);
        UntilServe();
        Use("ItemFast");
        // Right after Fast the ball drops to speed 4. It reaches 52 by 25 frames, holds until
        // about 524 and is back at 40 by 526.
        Assert.Equal(4f, Speed, 3);
        Engine.Frames(25);
        Assert.Equal(52f, Speed, 3);
        Engine.Frames(499);
        Assert.Equal(52f, Speed, 3);
        Engine.Frames(2);
        Assert.Equal(40f, Speed, 3);
    }

    [Fact]
    public void AnItemExpiresAfterTwelveSecondsAndOnlyThenANewOneDrops()
    {
        Match(0);
        while (Dropped == null) Engine.Frames(1);
        GameObject item = Dropped;
        // The same dropped item is still there after 595 frames and gone 5 frames later, leaving a
        // particle and freeing the item slot.
        Engine.Frames(595);
        Assert.Same(item, Dropped);
        Engine.Frames(5);
        Assert.False(item.activeSelf);
        Assert.False(Go("StageMgr").GetComponent<ItemMgr>().isThereItem);
        Assert.NotNull(Go("Particle(Clone)"));
        Engine.Frames(400);
        Assert.NotNull(Dropped);
    }

    [Theory]
    [InlineData(9, 0, 10)]
    [InlineData(1, 5, 5)]
    public void AWinKeepsTheHighestStageAndTheTenthEndsInTheEnding(int stage, int cleared, int kept)
    {
        // The saved stage becomes the larger of the cleared stage and the played stage index plus
        // 1. For example, stage 9 with 0 cleared saves 10, and stage 1 with 5 cleared keeps 5.
        PlayerPrefs.SetInt("PSCN", cleared);
        Match(stage);
        UntilServe();
        Ec.enemyCurrHp = 0;
        Engine.Frames(600);
        // Six hundred frames after a win, the saved value, the panel and the victory music are
        // checked.
        Assert.Equal(kept, PlayerPrefs.GetInt("PSCN"));
        Assert.Equal(stage == 9, Go("Img_Ending") != null);
        Assert.Equal(stage != 9, Go("Pnl_Victory") != null);
        Assert.Equal("victorySound", SoundMgr.instance.bgmSource.clip.name);
        if (stage != 9) return;
        Assert.Null(Go("Img_Ending_Kor"));
        // On the final stage, touching the ending goes to the CI scene and stops the music.
        InGameUICtrl.instance.OnFinalTouch();
        Engine.Frames(1);
        Assert.Equal("CI", Engine.scene);
        Assert.False(SoundMgr.instance.bgmSource.isPlaying);
    }

    [Fact]
    public void ALossContinuedWithTheAdReplaysTheStageInsteadOfGoingToMain()
    {
        Match(2);
        UntilServe();
        Pc.playerCurrHp = 0;
        Engine.Frames(260);
        Assert.NotNull(Go("Pnl_Defeated"));
        // Continuing from the defeat panel with the ad restarts the same stage, index 2, with the
        // player at full HP.
        InGameUICtrl.instance.AdsInToGame();
        Engine.Frames(2);
        Assert.Equal(new[] { 2 }, Shown(Go("Enemy").transform));
        Assert.Equal("20", Pc.txtPlayerHp.text);
        // A continued match is expected to be in the loading scene 300 frames later, with the ball
        // still present.
        Engine.Frames(300);
        Assert.Equal("scLoding", Engine.scene);
        Assert.NotNull(Go("Ball"));
    }
}
