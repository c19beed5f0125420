/*
 * A continue button that grows on hover and, on its first press, plays a sound and runs the
 * wave-out transition before ending the game through WinPanel.
 */
using UnityEngine;
using System.Collections;

public class ContinueButton : MonoBehaviour
{
    bool pressed;

    void Start()
    {
        pressed = false;
    }

    public void OnMouseDown()
    {
        // pressed is never reset, so later clicks are ignored.
        if (!pressed)
        {
            StartCoroutine("runFinish");
            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(0);
            }
            pressed = true;
        }
    }

    void OnMouseEnter()
    {
        if (SoundMaster.me)
        {
            SoundMaster.me.PlaySound(1);
        }

        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    void OnMouseExit()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void OnMouseUp()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    IEnumerator runFinish()
    {
        WinPanel.instance.anim.SetTrigger("waveOut");
        // The 0.55 second wait gives the waveOut animation time to play before GameEnd is called.
        yield return new WaitForSeconds(.55f);
        WinPanel.instance.GameEnd();
    }
}
