/*
 * Slides the object along its local -z by 0.3 each frame, keeping world z between -4 and 10.
 */
using UnityEngine;

public class Barrier3DCtrl : MonoBehaviour
{
    public Transform tr;

    void Start()
    {
        tr = GetComponent<Transform>();
    }

    void Update()
    {
        tr.Translate(new Vector3(0, 0, -0.3f));

        tr.position = new Vector3(tr.position.x, tr.position.y, Mathf.Clamp(tr.position.z, -4f, 10f));
    }
}
