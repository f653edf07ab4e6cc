/*
 * While enabled, drifts the camera up and back by 0.03 each frame; when disabled, restores the
 * position recorded in Start.
 */
using UnityEngine;

public class CameraBlueDeath : MonoBehaviour
{
    Transform tr;

    Vector3 initPos;

    void Start()
    {
        tr = GetComponent<Transform>();

        initPos = tr.position;
    }

    void Update()
    {
        tr.localPosition += new Vector3(0, 0.03f, -0.03f);
    }

    private void OnDisable()
    {
        tr.position = initPos;
    }
}
