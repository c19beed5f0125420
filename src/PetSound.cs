/*
 * Plays a pet's sound when its menu button is pressed, turning the collider off so it can't
 * restart, tweening the button forward at depth 8 and tinting it green after 0.2 s. After 60% of
 * the returned sound length it tweens back, then restores white, the collider and depth 7. Being
 * disabled mid-play resets it at once, to depth 1.
 */
using UnityEngine;
using System.Collections;

public class PetSound : MonoBehaviour
{
    public enum pet { dog, bird, cat };
    public pet type;
    public int index;
    public TweenScale tw;
    public UI2DSprite spr;
    public Collider col;
    private float soundDuration;
    public bool playing;


    public void PlaySound()
    {
        if (!playing)
        {
            playing = true;
            col.enabled = false;
            tw.PlayForward();
            tw.enabled = true;
            spr.depth = 8;

            // The value is scaled into the close-up delay in seconds, so a returned 2 closes after
            // 1.2 s.
            soundDuration = MenuSound.instance.PlayPetSound(type.ToString(), index);
            soundDuration *= 0.6f;
            MenuSound.instance.ps = this;
            Invoke("CloseUp", soundDuration);
            Invoke("SetGreen", 0.2f);
        }
    }

    public void CloseUp()
    {
        StartCoroutine("_CloseUp");
    }


    IEnumerator _CloseUp()
    {
        if (playing)
        {
            playing = false;
            tw.PlayReverse();
            yield return new WaitForSeconds(tw.duration);
            spr.color = Color.white;
            col.enabled = true;
            spr.depth = 7;
        }
    }

    void OnDisable()
    {
        // A disabled collider marks a play that had not finished closing.
        if (!col.enabled)
        {
            print("HARD CLOSEUP");
            playing = false;
            spr.color = Color.white;
            col.enabled = true;
            spr.depth = 1;
            transform.localScale = Vector3.one;
        }
    }

    void SetGreen()
    {
        spr.color = Color.green;
    }
}
