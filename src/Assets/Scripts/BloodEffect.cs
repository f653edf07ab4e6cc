/*
 * Flashes a white sprite. Each physics step raises alpha by 0.1 until it is full, then lowers it
 * by 0.02 to zero, about 10 steps in and 50 out. It then deactivates itself with its state reset,
 * ready to replay on the next enable.
 */
using UnityEngine;

public class BloodEffect : MonoBehaviour
{
    bool isTurnOn;
    float alpha;

    SpriteRenderer spRenderer;

    private void OnEnable()
    {
        alpha = 0f;

        spRenderer = this.gameObject.GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        if (!isTurnOn)
        {
            alpha += 0.1f;
            spRenderer.color = new Color(1, 1, 1, alpha);

            if (alpha >= 1f)
            {
                alpha = 1;
                isTurnOn = true;
            }
        }
        else
        {
            alpha -= 0.02f;
            spRenderer.color = new Color(1, 1, 1, alpha);

            if (alpha <= 0f)
            {
                alpha = 0;
                isTurnOn = false;
                gameObject.SetActive(false);
            }
        }
    }
}
