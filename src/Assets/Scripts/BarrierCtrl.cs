/*
 * Barrier with 2 HP that other scripts reduce. It removes itself when HP reaches zero, after 20
 * seconds, or when DestroyWall is called.
 */
using UnityEngine;

public class BarrierCtrl : MonoBehaviour
{
    float initBarrierHp = 2f;

    public float currBarrierHp = 2f;
    void Start()
    {
        currBarrierHp = initBarrierHp;
        Destroy(gameObject, 20f);
    }

    void FixedUpdate()
    {
        if (currBarrierHp <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void DestroyWall()
    {
        Destroy(gameObject);
    }
}
