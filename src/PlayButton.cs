/*
 * A press-once scene button: hover enlarges it and plays a sound, and a press shrinks it and, on
 * the first press only, plays the click and car sounds, triggers the wave-out animation and loads
 * level select 0.51 seconds later. Credits plays the same wave-out and loads the credits scene
 * after the same delay.
 */
using UnityEngine;
using System.Collections;

public class PlayButton : MonoBehaviour
{
    /// <summary>
    /// Blocks repeat presses from queueing more scene loads; nothing resets it.
    /// </summary>
    private bool pressed;
    public UnityEngine.Animator wave;
    // Use this for initialization
    void Start()
    {
        pressed = false;
    }

    void OnMouseEnter()
    {
        if (SoundMaster.me)
            SoundMaster.me.PlaySound(1);
        // Hover at 3.2 and press at 2.8 sit around a rest scale of 3, which exit and release
        // restore.
        transform.localScale = new Vector3(3.2f, 3.2f, 3.2f);
    }

    void OnMouseExit()
    {
        transform.localScale = new Vector3(3f, 3f, 3f);
    }

    void OnMouseUp()
    {
        transform.localScale = new Vector3(3f, 3f, 3f);
    }

    public void OnMouseDown()
    {
        transform.localScale = new Vector3(2.8f, 2.8f, 2.8f);
        if (!pressed)
        {
            if (SoundMaster.me)
                SoundMaster.me.PlaySound(0);
            wave.SetTrigger("waveOut");
            if (SoundMaster.me)
            {
                SoundMaster.me.PlayCarEnter();
            }
            Invoke("loadMenu", 0.51f);

            pressed = true;
        }
    }

    void loadMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("_LevelSelect");
    }

    public void Credits()
    {
        StartCoroutine("_Credits");
    }

    IEnumerator _Credits()
    {
        wave.SetTrigger("waveOut");
        if (SoundMaster.me)
        {
            SoundMaster.me.Credits();
        }
        // Same delay as the loadMenu call, giving the animation time to play.
        yield return new WaitForSeconds(0.51f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("_Credits");
    }
}
