/*
 * Plays an enemy's intro and death sequences on three child objects: index 0 for the intro, 1 for
 * the battle and 2 for the death. OnEnable hides every child and runs Intro, or starts the stage
 * at once if there are no children. Intro waits for the player's intro, plays a per-stage camera
 * move and animation, then starts the ball, swaps in the battle child and marks the stage ready.
 * Update polls the parent EnemyCtrl's isDeath flag and starts Death once. Death destroys the
 * balls, saves the highest cleared stage to PlayerPrefs, plays the death animation and sounds,
 * fades the camera and reports victory.
 */
using UnityEngine;
using System.Collections;

public class EnemyAnimCtrl : MonoBehaviour
{
    Transform tr;                                       // 적 캐릭터의 Transform 컴포넌트를 찾아놓을 레퍼렌스 변수
    public bool isIntroFin = false;                      // 등장 에니메이션까지 끝났는지
    Animator childAnim;
    StageMgr stageMgr;                              // StageMgr 스크립트를 찾아올 레퍼런스 변수
    Ball ball;                                      // Ball 스크립트를 찾아올 레퍼런스 변수
    bool isStartDeathAnim = false;                      // 사망 애니메이터 실행 시켰는지
    [SerializeField] private AudioClip introSound;     // 에너미 등장 BGM
    /// <summary>
    /// Every clip in this array is played in the same frame, each layered on the others, right
    /// after hp0Sound.
    /// </summary>
    [SerializeField] private AudioClip[] deathSounds;  // 두두두두둔 딴딴!(사망) SFX
    /// <summary>
    /// EnemyCtrl reads this from its child at index StageMgr.stageNum when the enemy's HP drops.
    /// </summary>
    [SerializeField] public AudioClip getDmgSound;       // 맞을 때 SFX
    public AudioClip hp0Sound;          // HP 0일 때 SFX
    public GameObject inGameUi;
    public int playerStageClearNum;
    /// <summary>
    /// Found on each enable and destroyed in Death, so no ball stays in play while the death
    /// animation runs.
    /// </summary>
    GameObject fakeBalls;
    GameObject realBall;

    void Start()
    {
        inGameUi = GameObject.Find("InGameUI");
    }
    
    // 스크립트가 쓰일 때 마다 에너미 외모 새로 정하기
    void OnEnable()
    {
        // GameObject.Find returns only active objects, so these lookups depend on the pool and
        // ball being active when this component is enabled.
        fakeBalls = GameObject.Find("FakeBallPoolMgr");
        realBall = GameObject.Find("Ball");
        tr = GetComponent<Transform>();
        ball = GameObject.FindGameObjectWithTag("Ball").GetComponent<Ball>();
        stageMgr = GameObject.Find("StageMgr").GetComponent<StageMgr>();

        // Hiding all children first makes sure only the one Intro turns on is shown.
        if (tr.childCount > 0)
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                // 모든 에너미 비활성화
                tr.GetChild(i).gameObject.SetActive(false);
            }

            // 해당 에너미 활성화
            StartCoroutine(Intro());
        }
        else
        {
            // With no children there is nothing to animate, so the stage is started directly.
            stageMgr.StageStart();
        }
    }

    void Update()
    {
        // GetComponentInParent also searches this object before its parents, and EnemyCtrl sets
        // isDeath when the displayed HP reaches 0.
        if (GetComponentInParent<EnemyCtrl>().isDeath == true)
        {
            // Keeps Death from starting again on later frames while isDeath stays true; Intro
            // re-arms it and Death clears isDeath.
            if (isStartDeathAnim == false)
            {
                StartCoroutine(Death());
                isStartDeathAnim = true;
            }
        }
    }

    IEnumerator Intro()
    {
        // Waits one frame, so the intro child is turned on only after OnEnable has finished.
        yield return null;
        tr.GetChild(0).gameObject.SetActive(true);

        // 플레이어 먼저 등장할 때까지 대기
        yield return new WaitUntil(() => stageMgr.isPlayedPlayerIntro == true);
        
        // BGM 변경
        if (introSound != null)
        {
            SoundMgr.instance.SwapBGM(introSound);
        }
        
        // Captured for the "Play" trigger below; Death later points it at the death child's
        // animator.
        childAnim = tr.GetChild(0).GetComponent<Animator>();

        // 스테이지 별 다른 차이점이 있을 경우
        float animLength = 0; 
        // Each expression is evaluated left to right starting from a float, so nothing truncates:
        // 1f*13/10 = 1.3, 2f*10/7 ≈ 2.857, 3f*11/15 = 2.2, 5f*13/26 = 2.5. A stage outside 0–9
        // gets no camera move, no extra wait and an animLength of 0.
        switch(StageMgr.stageNum)
        {
            case 0:
                // The CameraZoomInOut is always taken from the last child of the intro object.
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(80, 0, 0.005f, 0.2f);
                animLength = (1f * 13/10);
                break;
            case 1:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(140, 0, -0.01f, 0.1f);
                animLength = (1f * 13/10);
                // Stages 1–6, 8 and 9 wait this long after starting the camera move before the
                // animation trigger; stages 0 and 7 trigger at once.
                yield return new WaitForSeconds(1);
                break;
            case 2:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(140, 0, -0.01f, 0.1f);
                animLength = 2f;
                yield return new WaitForSeconds(1);
                break;
            case 3:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(140, 0, -0.01f, 0.1f);
                animLength = 1f;
                yield return new WaitForSeconds(1);
                break;
            case 4:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(100, 0, -0.01f, 0.15f);
                animLength = (2f * 10/7);
                yield return new WaitForSeconds(1);
                break;
            case 5:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(160, 0, -0.01f, 0.1f);                
                animLength = (3f * 11/15);
                yield return new WaitForSeconds(1.8f);
                break;            
            case 6:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(140, 0, -0.01f, 0.1f);                
                animLength = 2.4f;
                yield return new WaitForSeconds(1);
                break;
            case 7:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(95, 0, -0.003f, 0.1f);
                animLength = (5f * 13/26);
                break;
            case 8:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(160, 0, -0.015f, 0.1f);
                animLength = (5.5f * 13/26);
                yield return new WaitForSeconds(1.3f);
                break;
            case 9:
                tr.GetChild(0).GetChild(tr.GetChild(0).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(170, 0, 0f, 0.2f);
                animLength = 3.2857142857f;
                yield return new WaitForSeconds(3.2f);
                break;                        
        }
        
        childAnim.SetTrigger("Play");

        // For example, on stage 0 this waits 1.3 + 2 = 3.3 seconds after the trigger.
        yield return new WaitForSeconds(animLength + 2f);
        ball.StartGameCoroutine(1);
        tr.GetChild(1).gameObject.SetActive(true);
        tr.GetChild(0).gameObject.SetActive(false);    
        isIntroFin = true; 

        // 게임 시작할 수 있도록 만들기
        StageMgr.isReadyToStart = true;

        // Re-arms the one-shot guard that Update uses to start Death.
        isStartDeathAnim = false;
    }

    IEnumerator Death()
    {
        // The music stops before the death visuals, and the death sounds below play without BGM.
        SoundMgr.instance.StopBGM();

        childAnim = tr.GetChild(2).GetComponent<Animator>();

        // Swaps the battle child for the death child.
        tr.GetChild(1).gameObject.SetActive(false);
        tr.GetChild(2).gameObject.SetActive(true);

        Destroy(fakeBalls);
        Destroy(realBall);

        // 스테이지 별 다른 차이점이 있을 경우
        float animLength = 0;
        float delayAnimPlayTime = 0f;
        // Stage n records n + 1 as cleared, so clearing stage 0 records 1.
        switch(StageMgr.stageNum)
        {
            case 0:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(600, 0.003f, 0.01f, -0.015f);                
                animLength = (2f * 13/20);
                delayAnimPlayTime = 2f;

                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 1;
                // PlayerPrefs.GetInt returns 0 for a missing key, and Max keeps the best result:
                // clearing stage 2 (which writes 3) while 6 is saved leaves 6.
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 1:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(600, 0.000f, 0.003f, -0.01f);
                animLength = (2f * 13/20);
                delayAnimPlayTime = 2f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 2;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 2:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(1.3f, 25, 0, -0.04f, 0.08f);
                animLength = (1f * 13/10);
                delayAnimPlayTime = 1f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 3;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 3:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(150, 0, 0.0015f, -0.004f);
                animLength = (1f * 13/10);
                delayAnimPlayTime = 1f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 4;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 4:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(2.5f, 10, 0, -0.0f, 0.15f);
                animLength = 3f;
                delayAnimPlayTime = 1f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 5;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 5:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(600, 0, -0.0005f, 0.005f);                
                animLength = 2.5f;
                delayAnimPlayTime = 1f; 
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 6;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;            
            case 6:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(2.6f, 8, 0.07f, 0.1f, -0.35f);
                animLength = 3f;
                delayAnimPlayTime = 0.2f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 7;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 7:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(1.3f, 25, 0, 0, 0);
                animLength = 3f;
                delayAnimPlayTime = 1f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 8;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 8:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(1000, 0, 0, 0.01f);
                animLength = 3f;
                delayAnimPlayTime = 1f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 9;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;
            case 9:
                tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().CameraMoveCor(400, 0, 0, -0.005f);
                animLength = 5f;
                delayAnimPlayTime = 1f;
                
                // 게임 나갈 때를 대비해 클리어한 최고 스테이지 기록
                GameEngine.instance.playerStageClearNum = 10;
                PlayerPrefs.SetInt("PSCN", Mathf.Max(GameEngine.instance.playerStageClearNum, PlayerPrefs.GetInt("PSCN")));
                break;                     
        }

        // 클리어한 최고 스테이지 저장
        PlayerPrefs.Save();

        // For example, stage 4 waits 1 second here and then 3 + 1 seconds after the trigger.
        yield return new WaitForSeconds(delayAnimPlayTime);
        childAnim.SetTrigger("Play");

        // hp0Sound plays first, then the loop adds every death clip in the same frame.
        SoundMgr.instance.PlaySFX(1f, hp0Sound);

        // SFX 출력
        for (int i = 0; i < deathSounds.Length; i++)
        {
            SoundMgr.instance.PlaySFX(1f, deathSounds[i]);
        }
        
        yield return new WaitForSeconds(animLength + 1);  
        // Yielding on the nested coroutine waits until the camera fade has finished before the
        // animation is stopped.
        yield return StartCoroutine(tr.GetChild(2).GetChild(tr.GetChild(2).transform.childCount - 1).GetComponent<CameraZoomInOut>().FadeInOutCamera(true));
        childAnim.SetTrigger("Stop");
        tr.GetChild(2).gameObject.SetActive(false);

        // 에너미 캐빠이~
        GetComponentInParent<EnemyCtrl>().isDeath = false;
        // Called only after isDeath has been reset on the parent, at the end of the whole
        // sequence.
        InGameUICtrl.instance.OnVictory();   
    }
}
