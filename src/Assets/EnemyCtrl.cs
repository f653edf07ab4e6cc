using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Chases the nearest rising ball below the enemy, shows and reacts to HP changes, and ends the
/// round when the HP shown reaches 0.
/// </summary>
public class EnemyCtrl : MonoBehaviour
{
    public Transform tr;                    // 적 캐릭터의 Transform 컴포넌트를 찾아놓을 레퍼렌스 변수
    Rigidbody2D rb;

    public Color skyColor;                  // 에너미 별 하늘색 다르게

    public float speed = 30f;               // 에너미의 추적 속도를 조절하는 변수
    public float enemyInitHp = 20f;         // 에너미의 Hp (자료형)
    public float enemyCurrHp = 20f;         // 에너미의 Hp (자료형)
    public float enemyLastHp = 20f;         // 에너미의 LastHp (자료형)
    public Text txtEnemyHp;                 // 에너미의 Hp 표시 텍스트

    GameObject ball = null;                        // 추적하고자 하는 공을 찾아올 레퍼런스 변수

    public float hitArea = 8f;              // AI 판정 정도
    public GameObject bloodEnemy;           // 에너미 피튀김 효과 적용할 변수

    // 아이템 확률
    public float itemShotMaxChance; // 아이템 발사 최대 확률
    public float itemShotcurrChance; // 아이템 발사 확률
    private float itemShotfinalChance; // 아이템 발사 확률
    private float itemShotProportionalConst = 0.5f; // 아이템 발사 확률에 비례한 확률 곱해지는 상수
    public bool isDeath = false;     // 라운드 종료 여부 확인

    /// <summary>
    /// Each call starts a new coroutine. poisonCor keeps only the most recent one, and that is the
    /// one stopped at death.
    /// </summary>
    public void StartPoison(int dmg, float tickTime, int tickNum)
    {
        poisonState = true;
        poisonCor = StartCoroutine(Poison(dmg, tickTime, tickNum));
        SoundMgr.instance.PlaySFX(1f, poisonSound);
    }

    // 설정한 틱 간격마다, 틱 수만큼 데미지 갱신
    public IEnumerator Poison (int dmg, float tickTime, int tickNum)
    {
        // 설정한 틱 수만큼 반복
        while (tickNum > 0)
        {
            // 시간 중단
            yield return new WaitForSeconds(tickTime);   

            // 독 파티클 출력 
            GameObject poisonEffect = Instantiate(poisonParticle, tr.position, Quaternion.identity);
            poisonEffect.transform.parent = tr;

            // 적 HP 감소    
            enemyCurrHp -= dmg;
            tickNum--;
        }
        yield return null;
        // Coroutines resume after Update. The extra frame lets the last tick's drop show in DispHp
        // while poisonState is still true, so it gets the poison sprite.
        poisonState = false;
    }
    #region 독 처리
    [SerializeField] private GameObject poisonParticle;  // 독, 사신 결계 파티클
    [SerializeField] private AudioClip poisonSound;     // 독 SFX
    [SerializeField] public bool poisonState = false;    // 독 파티클, 사운드 중복 방지용
    Coroutine poisonCor;                                 // 실행 중인 독 코루틴
    #endregion
    void Start()
    {
        // 적 캐릭터 Transform 컴포넌트 변수에 할당
        tr = GetComponent<Transform>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        DispHp(enemyCurrHp);
    }

    void FixedUpdate()
    {
        // 게임이 시작되었을 때 공 추적
        ChaseBall(StageMgr.isStart);
    }

    // 에너미가 공을 추적하는 함수
    void ChaseBall(bool isGameStart)
    {
        // 게임이 시작되었을 때만
        if (isGameStart)
        {
            // 공 찾아오는 함수
            ball = FindClosestBall();
            if(ball != null && isDeath == false) //null값 아니고, 에너미 사망 아닐 때
            {
                // 추적을 할 방향(벡터)를 구함
                Vector2 dir = new Vector2(ball.transform.position.x - tr.position.x, ball.transform.position.y - tr.position.y).normalized;
                // Velocity is set again every FixedUpdate. Once isDeath is true with a ball
                // present, nothing here changes it.
                rb.velocity = dir * speed;
            }
            else if(ball == null) //null 일 때 (볼 떼거지로 나온 후 한 번에 사라질 때)
            {
                // 공이 없을 시 중앙사이 0, 0 좌표로 이동
                Vector2 dir = new Vector2(0 - tr.position.x, 0 - tr.position.y).normalized;
                rb.velocity = dir * speed;
            }

            // Only x is held within -17 to 17; y is left free.
            rb.position = new Vector3(Mathf.Clamp(tr.position.x, -17, 17), tr.position.y, 0);
        }
    }

    //배열로 오브젝트 가져와서 가까운 거를 찾아 return
    GameObject FindClosestBall()
    {
        // 가장 가까운 공을 찾아 반환할 지역변수
        GameObject closest = null;
        float closestDist = Mathf.Infinity;

        GameObject[] gos = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject go in gos)
        {
            // 진짜 볼일 경우
            // (*) 위로 올라가 부숴질 수도 있으니 이 조건식 추가
            if (go.GetComponent<Ball>() != null)
            { 
                if (go.GetComponent<Ball>().rb.velocity.y > 0)
                {
                    Vector2 diff = go.transform.position - tr.position;
                    float curDist = diff.sqrMagnitude;
                    
                    if (curDist < closestDist)
                    {
                        // 에너미 아래 부분만 판정 인식하도록
                        if (go.transform.position.y < tr.position.y)
                        {
                            closest = go;
                            closestDist = curDist;
                        }
                    }
                }
            }
            // 팬 볼일 경우
            else if (go.GetComponent<BallFake>() != null)
            {
                if (go.GetComponent<BallFake>().rb.velocity.y > 0)
                {
                    Vector2 diff = go.transform.position - tr.position;
                    float curDist = diff.sqrMagnitude;
                    if (curDist < closestDist)
                    {
                        if (go.transform.position.y < tr.position.y)
                        {
                            closest = go;
                            closestDist = curDist;
                        }
                    }
                }
            }
        }
        // 위 과정을 통해 담긴 closest 오브젝트 리턴
        return closest;
    }

    /// <summary>
    /// Any drop turns the text red and plays the blood effect and hit sound; any rise turns it
    /// green. The hit sound comes from the child at index stageNum, so that child must hold an
    /// EnemyAnimCtrl.
    /// </summary>
    void DispHp(float currHp)
    {
        // 다음 피격 시 텍스트 컬러 바꾸기
        if (currHp < enemyLastHp)
        {
            // (텍스트 색상 바꾸기 코루틴 호출) - 피격
            StartCoroutine(ChangeTextColor(true));

            // << 에너미가 맞으면 추가되는 것 >>
            // 에너미 피 튀김 효과 
            if (poisonState)
            {
                bloodEnemy.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("blood/poison");
            }
            else
            {
                bloodEnemy.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("blood/blood");
            }
            bloodEnemy.SetActive(true);
            
            // SFX - 맞은 소리 출력
            SoundMgr.instance.PlaySFX(1f, tr.GetChild(StageMgr.stageNum).GetComponent<EnemyAnimCtrl>().getDmgSound);
        }
        // (텍스트 색상 바꾸기 코루틴 호출) - 힐
        else if (currHp > enemyLastHp)
        {
            StartCoroutine(ChangeTextColor(false));
        }

        // 위의 조건에 의해 변화가 생겼을 경우, 다음 피격 시 체력 변화를 알기 위해 자료형 갱신
        enemyLastHp = currHp;

        // 현재 자료형을 텍스트에 표시     
        float dispHp = Mathf.Ceil(currHp);   // 소숫점 잘 표시 안되서..! 격한 반올림을 해보겠다  

        // HP 텍스트 표시
        txtEnemyHp.text = string.Format("{0:00}", dispHp);

        // HP 결과 처리
        if (dispHp <= 0 && isDeath == false)    // 에너미의 HP가 다 떨어졌을 때
        {   
            // 독구름이 남아있으면?
            if (poisonCor != null) StopCoroutine(poisonCor);

            // 하나의 점수만 얻을 수 있도록 HP 초기화
            dispHp = 0;
         
            // 플레이어 승리 코드 실행
            GameWin();
        }
    }

    IEnumerator ChangeTextColor(bool isDamaged)
    {
        // 알파값 초기화
        float tmpAlpha = 0.1f;
        if (isDamaged == true)
        {
            // 에너미 HP 감소시 잠깐 붉은색으로 전환
            txtEnemyHp.color = new Color(1, 0, 0, 1);
            yield return new WaitForSeconds(0.25f);
            txtEnemyHp.color = new Color(1, 1, 1, tmpAlpha);
        } 
        else
        {
            // 에너미 HP 증가시 잠깐 녹색으로 전환
            txtEnemyHp.color = new Color(0, 1, 0, 1);
            yield return new WaitForSeconds(0.25f);
            txtEnemyHp.color = new Color(1, 1, 1, tmpAlpha);
        }
    }

    // 아이템 확률 계산식 : 아이템_현재_확률_최대치 + (초기_체력_20 - 현재_체력) / 초기_체력_20 * 비례_변수_값
    public float ItemShotProbability()
    {
        if(itemShotcurrChance < itemShotMaxChance)
        {
            // The raise is 10% of max per call, and an overshoot is clamped only on the next call.
            // With max 0.2 and current 0.19, one call gives 0.21 and the following call gives 0.2.
            itemShotcurrChance += itemShotMaxChance * 0.1f;
        }        
        else if(itemShotcurrChance > itemShotMaxChance)
        {
            itemShotcurrChance = itemShotMaxChance;
        }

        itemShotfinalChance = (itemShotcurrChance + ((enemyInitHp - enemyCurrHp) / enemyInitHp) * itemShotProportionalConst);        

        // 아이템 발사 확률 리턴
        return itemShotfinalChance;
    }    
    
    // 이긴 함수
    void GameWin()
    {
        // 공 멈추기
        StageMgr.isStart = false;     
        rb.velocity = Vector3.zero;

        // 사망 처리
        isDeath = true;
    }
}
