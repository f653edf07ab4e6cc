using UnityEngine;
using System.Collections;

public class StageMgr : MonoBehaviour
{
    public static int stageNum = 0;             // 현재 스테이지 (0~9)
    public static bool isStart = false;         // 공이 움직이는 중인지
    public static bool isReadyToStart = false;  // 등장이 끝나 시작할 준비가 되었는지

    public bool isPlayedPlayerIntro = false;    // 플레이어 등장 애니메이션이 끝났는지
    public int numToSpawnItem = 0;              // 라켓에 공이 맞은 횟수

    public Transform enemy;                     // 스테이지별 에너미들의 부모 (EnemyCtrl)
    public CourtCtrl court;                     // 스테이지별 코트

    ItemMgr itemMgr;
    Ball ball;

    void Awake()
    {
        isStart = false;
        isReadyToStart = false;
        itemMgr = GetComponent<ItemMgr>();
        ball = GameObject.Find("Ball").GetComponent<Ball>();
    }

    IEnumerator Start()
    {
        // 해당 스테이지 에너미만 활성화
        for (int i = 0; i < enemy.childCount; i++)
        {
            enemy.GetChild(i).gameObject.SetActive(i == stageNum);
        }

        // CourtCtrl이 Transform을 찾을 때까지 대기
        yield return null;
        court.ChangeCourt();
    }

    // 등장 애니메이션이 없는 에너미일 때 바로 시작
    public void StageStart()
    {
        isReadyToStart = true;
        ball.StartGameCoroutine(1);
    }

    public void NoItem()
    {
        itemMgr.NoItem();
    }
}
