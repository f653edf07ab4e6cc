using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerCtrl : MonoBehaviour
{
    public Transform tr;                    // 플레이어 캐릭터의 Transform 컴포넌트를 찾아놓을 레퍼렌스 변수

    public float playerInitHp = 20f;        // 플레이어의 초기 Hp
    public float playerCurrHp = 20f;        // 플레이어의 Hp
    public float playerLastHp = 20f;        // 플레이어의 LastHp
    public Text txtPlayerHp;                // 플레이어의 Hp 표시 텍스트

    public GameObject bloodPlayer;          // 플레이어 피튀김 효과 적용할 변수
    public bool isDeath = false;            // 라운드 종료 여부 확인

    public void StartPoison(int dmg, float tickTime, int tickNum)
    {
        poisonState = true;
        StartCoroutine(Poison(dmg, tickTime, tickNum));
        SoundMgr.instance.PlaySFX(1f, poisonSound);
    }

    // 설정한 틱 간격마다, 틱 수만큼 데미지 갱신
    public IEnumerator Poison(int dmg, float tickTime, int tickNum)
    {
        while (tickNum > 0)
        {
            yield return new WaitForSeconds(tickTime);

            // 독 파티클 출력
            GameObject poisonEffect = Instantiate(poisonParticle, tr.position, Quaternion.identity);
            poisonEffect.transform.parent = tr;

            // 플레이어 HP 감소
            playerCurrHp -= dmg;
            tickNum--;
        }
        yield return null;
        poisonState = false;
    }
    #region 독 처리
    [SerializeField] private GameObject poisonParticle;  // 독 파티클
    [SerializeField] private AudioClip poisonSound;     // 독 SFX
    [SerializeField] public bool poisonState = false;    // 독 파티클, 사운드 중복 방지용
    #endregion

    void Awake()
    {
        tr = GetComponent<Transform>();
    }

    void Start()
    {
        // 고른 장비(라켓)만 활성화
        for (int i = 0; i < 3; i++)
        {
            tr.GetChild(i).gameObject.SetActive(i == PlayerPrefs.GetInt("Equipment"));
        }
    }

    void Update()
    {
        // 게임 중에 손가락을 따라 좌우 이동
        if (StageMgr.isStart && Input.touchCount > 0)
        {
            float x = Input.GetTouch(0).position.x / Screen.width * 34f - 17f;
            tr.position = new Vector3(Mathf.Clamp(x, -17, 17), tr.position.y, tr.position.z);
        }

        DispHp(playerCurrHp);
    }

    void DispHp(float currHp)
    {
        // 피격
        if (currHp < playerLastHp)
        {
            StartCoroutine(ChangeTextColor(new Color(1, 0, 0, 1)));

            // 플레이어 피 튀김 효과
            if (poisonState)
            {
                bloodPlayer.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("blood/poison");
            }
            else
            {
                bloodPlayer.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("blood/blood");
            }
            bloodPlayer.SetActive(true);

            // SFX - 맞은 소리 출력, 진동
            AudioClip[] dmgSounds = tr.GetChild(PlayerPrefs.GetInt("Equipment")).GetComponent<PlayerAnimCtrl>().getDmgSound;
            SoundMgr.instance.PlaySFX(1f, dmgSounds[Random.Range(0, dmgSounds.Length)]);
            if (SoundMgr.instance.isVibrationOn)
            {
                Handheld.Vibrate();
            }
        }
        // 힐
        else if (currHp > playerLastHp)
        {
            StartCoroutine(ChangeTextColor(new Color(0, 1, 0, 1)));
        }

        playerLastHp = currHp;

        float dispHp = Mathf.Ceil(currHp);
        txtPlayerHp.text = string.Format("{0:00}", dispHp);

        // 플레이어의 HP가 다 떨어졌을 때
        if (dispHp <= 0 && isDeath == false)
        {
            // 공 멈추기
            StageMgr.isStart = false;

            // 사망 처리
            isDeath = true;
        }
    }

    IEnumerator ChangeTextColor(Color color)
    {
        // 잠깐 색을 바꿨다가 되돌리기
        txtPlayerHp.color = color;
        yield return new WaitForSeconds(0.25f);
        txtPlayerHp.color = new Color(1, 1, 1, 0.1f);
    }
}
