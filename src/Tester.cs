/*
 * Shows a display and turns this object toward the device's tilt while the phone is held upright
 * enough. Each physics step reads the accelerometer; with y above 0.2 and a direction angle from
 * 20 to 160 degrees it eases the z rotation toward that angle, and otherwise it shrinks the
 * display away. Showing and Hiding grow or shrink the display's scale, and the hiding flag marks a
 * shrink in progress.
 */
using UnityEngine;
using System.Collections;

public class Tester : MonoBehaviour
{
    public GameObject display;

    float hori;
    float verti;
    float smoothAngle;
    bool hiding;

    void FixedUpdate()
    {
        hori = Input.acceleration.x;
        verti = Input.acceleration.y;

        if (verti > 0.2f)
        {
            Vector3 target = new Vector3(hori, verti);

            // The angle runs from this object's local position to the tilt point; from the origin,
            // x 0 and y 1 give 90 degrees.
            Vector3 diff = target - transform.localPosition;
        
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            angle = (float)System.Math.Round (angle,2);

            if (angle >= 20 && angle <=160)
            {
                // The first show snaps straight to the angle so smoothing doesn't swing in from an
                // old rotation; a display still shrinking away is shown again too.
                if (!display.activeSelf || hiding)
                {
                    Show();
                    Vector3 fromAngles = transform.eulerAngles;
                    fromAngles.z = angle;
                    smoothAngle = angle;
                    transform.eulerAngles = fromAngles;
                }

                Vector3 toAngles = transform.eulerAngles;
                // Each step covers 15% of the remaining gap: from 60 toward 90 gives 64.5.
                smoothAngle = Mathf.Lerp(smoothAngle, angle, 0.15f);
                toAngles.z = smoothAngle;
                transform.eulerAngles = toAngles;
            }

            
            else
            {
                if (display.activeSelf) Hide();
            }
        }
        else
        {
            if (display.activeSelf) Hide();
        }
    }

    void Show()
    {
        StopCoroutine("Hiding");
        hiding = false;
        StartCoroutine("Showing");
    }

    IEnumerator Showing()
    {
        if (!display.activeSelf) {
            display.SetActive(true);
        }

        // Grows by four units of scale per second until x reaches 1, which the last step may pass
        // slightly.
        while (display.transform.localScale.x < 1)
        {
            float offset = Time.deltaTime * 4;
            display.transform.localScale += new Vector3(offset,offset,offset);
            yield return null;
        }
    }

    void Hide()
    {
        StopCoroutine("Showing");
        StartCoroutine("Hiding");
    }

    IEnumerator Hiding()
    {
        if (!hiding)
        {
            hiding = true;
            while (display.transform.localScale.x > 0)
            {
                
                float offset = Time.deltaTime * 3;
                display.transform.localScale -= new Vector3(offset, offset, offset);
                yield return null;
            }

            hiding = false;
            display.SetActive(false);
            // The small scale lets Showing grow the display from near zero next time.
            display.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }
    }

    
}
