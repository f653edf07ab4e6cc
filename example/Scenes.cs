// The engine's part that Unity's scene files hold (they are not in the repository): each scene the game loads,
// built in code with only the names, tags, child orders and fields that the scripts use, in the plainest form.
// Art and sound are placeholders: a clip named after each empty sound field, one particle for every particle field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene builder makes its objects through Make and Add. Build then fills the sound and
/// particle fields that those scripts leave empty, and Register binds four scene names to such
/// builders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Match makes one prefab per name here, so an index into ItemMgr.items follows this order.
    /// </summary>
    public static readonly string[] itemNames = { "ItemSmallLife", "ItemBigLife", "ItemPoison", "ItemIgnite", "ItemTriangle", "ItemSmoke", "ItemDistortion",
        "ItemIllusion", "ItemTornado", "ItemShukuchi", "ItemBarrier", "ItemClone", "ItemFast", "ItemSlow" };
    /// <summary>
    /// Holds every MonoBehaviour added through Add during the current build. It is cleared at the
    /// start of each build, so scripts from an earlier scene are not touched again.
    /// </summary>
    static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    /// <summary>
    /// A fresh particle prefab is made for each build and given to every empty GameObject field
    /// whose name contains "article".
    /// </summary>
    static GameObject particle;

    public static void Register()
    {
        Engine.Register("Splash", Build(() => Make("BeforeSplash").Add<BeforeSplash>()));
        Engine.Register("CI", Build(CI));
        Engine.Register("Main", Build(Title));
        Engine.Register("scLoding", Build(Match));
    }

    /// <summary>
    /// The steps run in a fixed order: clear the list, make the particle prefab, build the scene,
    /// then fill fields. Filling comes last because the list is complete only after the builder has
    /// run.
    /// </summary>
    static Action Build(Action scene) => () =>
    {
        scripts.Clear();
        particle = Prefab("Particle");
        particle.Add<Particle>();
        scene();
        // Walks each script's class chain up to MonoBehaviour. DeclaredOnly with the private flags
        // finds each level's own fields once, including private fields of a base class.
        foreach (MonoBehaviour s in scripts)
            for (Type t = s.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(s);
                    // Example: Ball's reflectSound is null, so it gets a clip named
                    // "reflectSound", and PlaySFX, which skips null clips, then has something to
                    // play. A null or empty clip array gets one such clip.
                    if (f.FieldType == typeof(AudioClip) && v == null) f.SetValue(s, new AudioClip { name = f.Name });
                    else if (f.FieldType == typeof(AudioClip[]) && ((AudioClip[])v ?? new AudioClip[0]).Length == 0) f.SetValue(s, new[] { new AudioClip { name = f.Name } });
                    else if (f.FieldType == typeof(GameObject) && f.Name.Contains("article") && v == null) f.SetValue(s, particle);
                }
    };

    /// <summary>
    /// A null parent leaves the object at the root. localPosition is zeroed after parenting, and
    /// passing active as false builds the object switched off.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = Vector3.zero;
        g.SetActive(active);
        return g;
    }

    static GameObject Prefab(string name) => Engine.Prefab(Make(name));

    static T Add<T>(this GameObject g) where T : Component
    {
        T c = g.AddComponent<T>();
        if (c is MonoBehaviour s) scripts.Add(s);
        return c;
    }

    /// <summary>
    /// GetField with NonPublic does not find private fields declared on a base class. A wrong name
    /// gives a null FieldInfo and then a NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value)
        => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void CI()
    {
        CIManager ci = Make("CIManager").Add<CIManager>();
        // loadingBG is built inactive under the CIManager object and handed to its private field.
        Set(ci, "loadingBG", Make("loadingBG", ci.gameObject, false));
    }

    static void Sound()
    {
        GameObject g = Make("SoundMgr");
        SoundMgr s = g.Add<SoundMgr>();
        // Two AudioSources sit on one object: the first becomes the music source, the second the
        // effects source.
        s.bgmSource = g.Add<AudioSource>();
        s.sfxSource = g.Add<AudioSource>();
        g.Add<AdsState>();
    }

    static void Title()
    {
        Sound();
        Make("IAPMgr").Add<IAPMgr>();
        GameEngine ge = Make("GameEngine").Add<GameEngine>();
        GameObject canvas = Make("Canvas", ge.gameObject);
        canvas.Add<Animator>();
        GameObject title = Make("Pnl_Title", canvas);
        title.Add<Animator>();
        // Pnl_Title's five images come first, in this array's order, followed by the seven masks.
        foreach (string n in new[] { "Img_Eyes", "Img_SubTitle", "Img_MainTitle", "Img_Play", "Img_Challenge" }) Make(n, title).Add<Image>();
        title.transform.FindChild("Img_Play").gameObject.Add<Animator>();
        // Img_Mask0 to Img_Mask6 go, in the tuple's order, to eyeMask, btnMask, japScript,
        // japScriptBlur, subScript, arrow and subScriptKor.
        Graphic[] masks = Enumerable.Range(0, 7).Select(i => (Graphic)Make("Img_Mask" + i, title).Add<Image>()).ToArray();
        (ge.eyeMask, ge.btnMask, ge.japScript, ge.japScriptBlur, ge.subScript, ge.arrow, ge.subScriptKor) = (masks[0], masks[1], masks[2], masks[3], masks[4], masks[5], masks[6]);
        ge.titleImages = new[] { new Sprite { name = "title" }, new Sprite { name = "title_kor" } };
        Make("Pnl_Intro", canvas);

        GameObject stage = Make("Pnl_Stage", canvas, false);
        GameObject setting = Make("Pnl_Settings", stage, false);
        GameObject sou = Make("Background_sou", setting);
        sou.Add<Image>();
        Set(ge, "bgmTog", Make("Btn_BGMOnOff", sou).Add<Toggle>());
        Set(ge, "sfxTog", Make("Btn_EFFOnOff", sou).Add<Toggle>());
        Set(ge, "vibTog", Make("Btn_VibrationOnOff", sou).Add<Toggle>());
        GameObject equipment = Make("Img_EquipmentSelect", sou);
        Make("Btn_Watanabe", equipment);
        Make("Btn_Hard", equipment);
        ge.settingEquipmentImage = Make("Img_Equipment", sou).Add<Image>();
        Make("Background_set", setting).Add<Image>();
        Make("Pnl_QUIT", stage, false);
        GameObject store = Make("Pnl_STOREPOP", stage, false);
        foreach (string n in new[] { "Img_Watanabe", "Img_Hard", "Img_Watanabe_Kor", "Img_Hard_Kor" }) Make(n, store);
        // Builds Btn_Buy0 to Btn_Buy11, each with an image, a Txt_Price child and a Button.
        // storePurchaseButtons is indexed, not replaced, so GameEngine must already give it at
        // least 12 slots.
        for (int i = 0; i < 12; i++)
        {
            GameObject button = Make("Btn_Buy" + i, store);
            button.Add<Image>();
            Make("Txt_Price", button).Add<Text>();
            ge.storePurchaseButtons[i] = button.Add<Button>();
        }
        GameObject pop = Make("Pnl_POP", stage, false);
        Make("Img_Lock", pop);
        Make("Txt_StageNum", pop).Add<Text>();
        Make("Img_Background", pop).Add<Image>();
        // Builds Stage1 to Stage10, each with Img_Stay, Img_Arrow, Image and Tombstone as children
        // 0 to 3, all inactive.
        for (int i = 1; i <= 10; i++)
        {
            GameObject s = Make("Stage" + i, stage);
            foreach (string n in new[] { "Img_Stay", "Img_Arrow", "Image", "Tombstone" }) Make(n, s, false);
        }
        Make("Main Camera", ge.gameObject).Add<AudioSource>();
    }

    static void Match()
    {
        Sound();
        GameObject barrier = Prefab("Barrier");
        barrier.Add<Collider2D>().isTrigger = true;
        barrier.Add<BarrierCtrl>();
        Make("Model", barrier).Add<Barrier3DCtrl>();
        GameObject target = Prefab("Target");

        GameObject fake = Prefab("BallFake");
        fake.tag = "Ball";
        fake.Add<Rigidbody2D>();
        fake.Add<Collider2D>();
        fake.Add<BallFake>();
        ItemEffect fakeEffect = fake.Add<ItemEffect>();
        (fakeEffect.barrier, fakeEffect.target) = (barrier, target);
        GameObject model = Make("Model", fake);
        model.Add<TrailRenderer>();
        model.Add<FakeBallDisable>();
        Make("Mesh", model).Add<MeshRenderer>();

        GameObject stageMgr = Make("StageMgr");
        StageMgr sm = stageMgr.Add<StageMgr>();
        // Makes one trigger prefab with ItemCtrl for each item name, in itemNames order.
        stageMgr.Add<ItemMgr>().items = itemNames.Select(n =>
        {
            GameObject item = Prefab(n);
            item.Add<Collider2D>().isTrigger = true;
            item.Add<ItemCtrl>();
            return item;
        }).ToArray();

        InGameUICtrl ui = Make("InGameUI").Add<InGameUICtrl>();
        ui.gameObject.Add<AudioSource>();
        GameObject result = Make("Result", ui.gameObject);
        result.Add<Image>();
        // Pnl_Defeated and Pnl_Victory are built active under Result, and Program looks for them
        // by name.
        GameObject defeated = Make("Pnl_Defeated", result);
        Make("Img_PopBack", defeated);
        Make("Img_PopBack_Kor", defeated);
        Make("Img_Dead", defeated).Add<Animator>();
        GameObject victory = Make("Pnl_Victory", result);
        Make("Img_PopBack", victory);
        Make("Img_PopBack_Kor", victory);
        Make("Pnl_Puase", result);
        GameObject settings = Make("Pnl_Settings", result, false);
        GameObject sou = Make("Background_sou", settings);
        sou.Add<Image>();
        foreach (string n in new[] { "Btn_BGMOnOff", "Btn_EFFOnOff", "Btn_VibrationOnOff" }) Make(n, sou).Add<Image>();
        Make("Background_set", settings).Add<Image>();
        foreach (string n in new[] { "Pnl_Settings", "Pnl02", "Pnl03" }) Make(n, settings);
        Make("Pnl_QUIT", ui.gameObject);
        Make("Img_Background", Make("Pnl_POP", ui.gameObject)).Add<Image>();
        GameObject ending = Make("Pnl_Ending", ui.gameObject, false);
        Make("Img_Ending", ending);
        Make("Img_Ending_Kor", ending);
        ui.endingPopup = ending.transform;

        GameObject player = Make("Player");
        // The Player tag is how Ball.Awake finds PlayerCtrl, while the Enemy object is found by
        // name instead.
        player.tag = "Player";
        player.transform.position = new Vector3(0, -25, 0);
        PlayerCtrl pc = player.Add<PlayerCtrl>();
        // The HP texts are root objects, and Program finds them by these names.
        pc.txtPlayerHp = Make("Txt_PlayerHp").Add<Text>();
        pc.bloodPlayer = Blood("BloodPlayer");
        Camera playerCamera = Make("PlayerCamera").Add<Camera>();
        playerCamera.gameObject.Add<CameraZoomInOut>();
        // Child order matters here. PlayerCtrl.Start turns on only the child whose index equals
        // the saved Equipment value: 0 Katana, 1 Watanabe, 2 Hard. DispHp reads that child's
        // PlayerAnimCtrl for its damage sounds.
        foreach (string n in new[] { "Katana", "Watanabe", "Hard" })
        {
            // Each racket's children are Intro 0, PlayerHitArea 1, Death 2 and FakeRacket 3.
            GameObject racket = Make(n, player, false);
            PlayerAnimCtrl anim = racket.Add<PlayerAnimCtrl>();
            anim.playerCamera = playerCamera;
            anim.introAnim = Make("Intro", racket).Add<Animator>();
            GameObject hit = HitArea("PlayerHitArea", racket);
            hit.Add<PlayerAtkAnimCtrl>();
            anim.deathAnim = Death(racket, true);
            FakeRackets("RacketPlayerFake(Clone)", racket, hit);
        }

        GameObject enemy = Make("Enemy");
        enemy.transform.position = new Vector3(0, 25, 0);
        enemy.Add<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
        EnemyCtrl ec = enemy.Add<EnemyCtrl>();
        ec.txtEnemyHp = Make("Txt_EnemyHp").Add<Text>();
        ec.bloodEnemy = Blood("BloodEnemy");
        // Enemy1 to Enemy10 start inactive. StageMgr.Start turns on the one whose index is
        // stageNum, so stage 0 shows Enemy1. Enemy6, at i 5, gets the snow attack script instead
        // of the usual one.
        for (int i = 0; i < 10; i++)
        {
            GameObject e = Make("Enemy" + (i + 1), enemy, false);
            e.Add<EnemyAnimCtrl>();
            GameObject intro = Make("Intro", e);
            intro.Add<Animator>();
            Make("IntroCam", intro).Add<CameraZoomInOut>();
            GameObject hit = HitArea("EnemyHitArea", e);
            if (i == 5) hit.Add<EnemySnowAtkAnimCtrl>(); else hit.Add<EnemyAtkAnimCtrl>();
            Death(e, false);
            FakeRackets("RacketEnemyFake(Clone)", e, hit);
        }

        GameObject ball = Make("Ball");
        ball.tag = "Ball";
        ball.Add<Rigidbody2D>();
        ball.Add<Collider2D>();
        ball.Add<Ball>();
        ItemEffect effect = ball.Add<ItemEffect>();
        (effect.barrier, effect.target) = (barrier, target);
        Make("Model", ball);
        Make("FakeBallPoolMgr").Add<FakeBallPoolMgr>().fakeBallPrefab = fake;

        // The end walls are triggers 40 wide and 1 high at y ±30, so Ball's trigger handler
        // charges HP. The side walls are solid and 60 high at x ±20, so the ball bounces off them
        // and plays the wall sound.
        Wall("WallPlayer", 0, -30, true);
        Wall("WallEnemy", 0, 30, true);
        Wall("WallLeft", -20, 0, false);
        Wall("WallRight", 20, 0, false);
        sm.enemy = enemy.transform;
        sm.court = Make("Court").Add<CourtCtrl>();
        for (int i = 1; i <= 10; i++) Make("Court" + i, sm.court.gameObject);

        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.Add<Camera>();
        camera.Add<CameraRotCtrl>().isInGame = true;
        camera.Add<FPSDisplay>();
    }

    /// <summary>
    /// Built inactive at the root. PlayerCtrl.DispHp sets its sprite and turns it on when the
    /// player is hit.
    /// </summary>
    static GameObject Blood(string name)
    {
        GameObject g = Make(name, null, false);
        g.Add<SpriteRenderer>();
        g.Add<BloodEffect>();
        return g;
    }

    static GameObject HitArea(string name, GameObject parent)
    {
        GameObject g = Make(name, parent);
        g.Add<Collider2D>().isTrigger = true;
        g.Add<Animator>();
        return g;
    }

    // Child 2: the death animation; its last child the camera that moves and fades (child 0 the fade).
    static Animator Death(GameObject parent, bool blue)
    {
        GameObject death = Make("Death", parent);
        // BlueCam is made only for the player and comes first, so DeathCam is the last child
        // either way.
        if (blue) Make("BlueCam", death).Add<CameraBlueDeath>();
        GameObject cam = Make("DeathCam", death);
        cam.Add<CameraZoomInOut>();
        Make("Fade", cam).Add<SpriteRenderer>();
        return death.Add<Animator>();
    }

    // Child 3: the clone rackets (children 0, 1) and the shukuchi (child 2) that the items show.
    static void FakeRackets(string name, GameObject parent, GameObject hitArea)
    {
        // Built inactive. Its two clone rackets carry the exact names that Ball's trigger switch
        // checks, so a clone returns the ball just as its side's hit area does.
        GameObject fakes = Make("FakeRacket", parent, false);
        Set(fakes.Add<FakeRacketCtrl>(), "hitArea", hitArea.transform);
        Make(name, fakes).Add<Collider2D>().isTrigger = true;
        Make(name, fakes).Add<Collider2D>().isTrigger = true;
        Make("Shukuchi", fakes);
    }

    static void Wall(string name, float x, float y, bool isTrigger)
    {
        GameObject g = Make(name);
        g.transform.position = new Vector3(x, y, 0);
        Collider2D c = g.Add<Collider2D>();
        c.isTrigger = isTrigger;
        // Example: WallEnemy at (0, 30) gets bounds centred there, 40 by 1.
        c.size = isTrigger ? new Vector2(40, 1) : new Vector2(1, 60);
    }
}

// A particle plays for a second and goes.
public class Particle : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 1f);
    }
}
