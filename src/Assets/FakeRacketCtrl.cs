using UnityEngine;
using System.Collections;

/// <summary>
/// The flags are set from outside. Clone shows children 0 and 1 and Shukuchi shows child 2, each
/// for 10 s.
/// </summary>
public class FakeRacketCtrl : MonoBehaviour
{

    Transform tr;
    public bool isCloneOn = false;      // RacketCtrl에 의해 호출됨
    public bool isShukuchiOn = false;   // RacketCtrl에 의해 호출됨
    [SerializeField] private Transform hitArea;          // 아이템 사용 시 판정 이벤트 원 늘리기
    Coroutine cloneCor;                 // 실행 중인 클론 코루틴
    Coroutine shukuchiCor;              // 실행 중인 축지 코루틴

    void OnEnable()
    {
        tr = GetComponent<Transform>();
    }

    void Start()
    {
        // Start runs once, after the first OnEnable, so the children are hidden only on the first
        // activation.
        for (int i = 0; i < tr.childCount; i++)
        {
            // 팬 캐릭터 초기화(비활성화)
            tr.GetChild(i).gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // 클론 상태랑 축지 상태 모두 끔일 때 비활성화
        if (isCloneOn == false && isShukuchiOn == false)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // 이펙트 사용 시 해당 코루틴 10초 동안 활성화
            if (isCloneOn == true && cloneCor == null)
            {
                cloneCor = StartCoroutine(Clone());
            }

            if (isShukuchiOn == true && shukuchiCor == null)
            {
                shukuchiCor = StartCoroutine(Shukuchi());
            }
        }
    }

    IEnumerator Clone()
    {
        tr.GetChild(0).gameObject.SetActive(true);
        tr.GetChild(1).gameObject.SetActive(true);
        // The hit area is twice as wide in x while the clones are out, and goes back to 1
        // afterwards.
        hitArea.localScale = new Vector3(2.0f, 1.0f, 1.0f);

        yield return new WaitForSeconds(10.0f);
        tr.GetChild(0).gameObject.SetActive(false);
        tr.GetChild(1).gameObject.SetActive(false);
        hitArea.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        cloneCor = null;
        isCloneOn = false;
    }
    
    IEnumerator Shukuchi()
    {
        tr.GetChild(2).gameObject.SetActive(true);

        yield return new WaitForSeconds(10.0f);
        tr.GetChild(2).gameObject.SetActive(false);

        shukuchiCor = null;
        isShukuchiOn = false;
    }
}
