/*
 * In game, the camera follows one seventh of the player's x, clamped to ±4, at a fixed height and
 * depth. Its field of view is set to 65 plus FramePerFOV.
 */
using UnityEngine;

public class CameraRotCtrl : MonoBehaviour
{
    public bool isInGame;

    Transform tr;
    Transform playerTr;

    const float defaultFieldOfView = 60.0f;
    Camera cam;

    int zoomFrame;
    float FramePerFOV;

    void Start()
    {
        tr = transform;
        playerTr = GameObject.FindWithTag("Player").transform;
        cam = Camera.main;
    }

    void LateUpdate()
    {
        if (isInGame)
        {
            float pX = playerTr.position.x;

            tr.position = new Vector3(Mathf.Clamp(pX / 7f, -4f, 4f), -38.1f, -79.1f);

            cam.fieldOfView = defaultFieldOfView + 5.0f + FramePerFOV;

            // Holding a touch narrows the view by one degree per frame for up to 10 frames, from
            // 65 to 55; releasing widens it back the same way.
            if (Input.touchCount > 0 && zoomFrame < 10)
            {
                FramePerFOV--;
                zoomFrame++;
            }
            else if (Input.touchCount == 0 && zoomFrame > 0)
            {
                FramePerFOV++;
                zoomFrame--;
            }
        }
        else
        {

            // Out of game only the counters unwind; the field of view is assigned only on in-game
            // frames.
            if (zoomFrame > 0)
            {
                FramePerFOV++;
                zoomFrame--;
            }

        }
    }
}
