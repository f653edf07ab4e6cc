/*
 * Sits on a fake ball's model and runs after its parent retires it. It hides its own first child
 * at once, and after destroyDelay seconds shows that child again and deactivates itself. It then
 * returns under the parent recorded in Awake and renames that parent from NOTAVAILABLE to READY so
 * the pool can reuse it.
 */
using UnityEngine;

public class FakeBallDisable : MonoBehaviour {

    public Transform originalFakeBallTr;

    public float destroyDelay = 3f;

    private void Awake()
    {
        if (this.gameObject.transform.parent != null)
        {
            originalFakeBallTr = this.gameObject.transform.parent;
        }
        else
        {
            Debug.LogError("Transform parent was null for the MissileCleanup script.");
        }
    }

    public void ScheduleDestroyFakeBall()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        Invoke("DisableFakeBall", destroyDelay);
    }

    private void DisableFakeBall()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        gameObject.SetActive(false);

        if (originalFakeBallTr != null)
        {
            this.gameObject.transform.parent = originalFakeBallTr;

            originalFakeBallTr.gameObject.name = originalFakeBallTr.gameObject.name.Replace("NOTAVAILABLE", "READY");
        }

    }
}
