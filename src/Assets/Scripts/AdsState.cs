using UnityEngine;

public class AdsState : MonoBehaviour
{
    public bool adsState = false;   // 보상형 광고를 끝까지 봤는지
}
