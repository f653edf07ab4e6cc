/*
 * Moves the camera by fixed per-frame offsets and fades a black sprite on its first child. When
 * disabled, it restores the position recorded at enable.
 */
using UnityEngine;
using System.Collections;

public class CameraZoomInOut : MonoBehaviour
{
    Transform tr;

    Vector3 initPos;

    private void OnEnable()
    {
        tr = GetComponent<Transform>();

        initPos = tr.position;
    }

    /// <summary>
    /// Moves by (x, y, z) once per frame for frame frames; for example, 30 frames of z 0.1 moves 3
    /// units.
    /// </summary>
    public void CameraMoveCor(int frame, float x, float y, float z)
    {
        StartCoroutine(CameraMove(frame, x, y, z));
    }

    /// <summary>
    /// Same move, started after waiting stopSec seconds.
    /// </summary>
    public void CameraMoveCor(float stopSec, int frame, float x, float y, float z)
    {
        StartCoroutine(CameraMove(stopSec, frame, x, y, z));
    }

    IEnumerator CameraMove(int frame, float x, float y, float z)
    {
        for (int i = 0; i < frame; i++)
        {
            tr.localPosition += new Vector3(x, y, z);
            yield return null;
        }
    }

    IEnumerator CameraMove(float stopSec, int frame, float x, float y, float z)
    {
        yield return new WaitForSeconds(stopSec);

        for (int i = 0; i < frame; i++)
        {
            tr.localPosition += new Vector3(x, y, z);
            yield return null;
        }
    }

    private void OnDisable()
    {
        tr.position = initPos;
    }

    public void CameraFadeInOut(bool isFadeIn)
    {
        StartCoroutine(FadeInOutCamera(isFadeIn));
    }

    /// <summary>
    /// Steps the child sprite's alpha by 0.01 per frame, about 100 frames for a full fade. It then
    /// waits one more second and hides the child.
    /// </summary>
    public IEnumerator FadeInOutCamera(bool isFadeIn)
    {
        tr.GetChild(0).gameObject.SetActive(true);

        if (isFadeIn)
        {
            tr.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

            while (tr.GetChild(0).GetComponent<SpriteRenderer>().color.a < 1F)
            {
                tr.GetChild(0).GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 0.01f);

                yield return null;
            }
        }
        else
        {
            tr.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1f);

            while (tr.GetChild(0).GetComponent<SpriteRenderer>().color.a > 0F)
            {
                tr.GetChild(0).GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.01f);

                yield return null;
            }
        }

        yield return new WaitForSeconds(1f);

        tr.GetChild(0).gameObject.SetActive(false);
    }
}
