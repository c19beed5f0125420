/*
 * Fades a widget's alpha from coroutines started by name, so they can be stopped by name. TurnOn
 * pulses it continuously, FlashConfirm swaps the pulse for three 0.1-second blinks that end at
 * zero, and TurnOff stops both and hides it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Flashing highlight: on until turned off, or a short burst that confirms a press.
/// </summary>
public class Wingwing : MonoBehaviour
{
    public UIWidget glow;
    public float flashSpeed = 3f;

    void Awake()
    {
        if (glow == null) glow = GetComponent<UIWidget>();
    }

    public void TurnOn()
    {
        StopCoroutine("Flash");
        StartCoroutine("Flash");
    }

    public void TurnOff()
    {
        StopCoroutine("Flash");
        StopCoroutine("Confirm");
        glow.alpha = 0;
    }

    public void FlashConfirm()
    {
        StopCoroutine("Flash");
        StartCoroutine("Confirm");
    }

    IEnumerator Flash()
    {
        float t = 0;
        while (true)
        {
            t += Time.deltaTime * flashSpeed;
            // The absolute sine pulses between 0 and 1; at flashSpeed 3 each pulse takes π/3,
            // about 1.05 seconds.
            glow.alpha = Mathf.Abs(Mathf.Sin(t));
            yield return null;
        }
    }

    // Three quick blinks, then off.
    IEnumerator Confirm()
    {
        for (int i = 0; i < 3; i++)
        {
            glow.alpha = 1;
            yield return new WaitForSeconds(0.1f);
            glow.alpha = 0;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
