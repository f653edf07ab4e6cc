/*
 * Shows the court for the current stage. Children 0–9 are all hidden, then child stageNum is
 * shown, or child 0 for stages above 9, so at least ten children are needed.
 */
using UnityEngine;

public class CourtCtrl : MonoBehaviour
{
    Transform tr;

    void Start()
    {
        tr = GetComponent<Transform>();
    }

    public void ChangeCourt()
    {
        for (int i = 0; i <= 9; i++)
        {
            tr.GetChild(i).gameObject.SetActive(false);
        }

        if (StageMgr.stageNum <= 9)
        {
            tr.GetChild(StageMgr.stageNum).gameObject.SetActive(true);
        }
        else
        {
            tr.GetChild(0).gameObject.SetActive(true);
        }
    }
}
