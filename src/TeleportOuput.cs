/*
 * Exit portal: Pulse plays particles and an Exit trigger, then holds the lit color for 0.6 seconds
 * before fading to unlit over one second.
 */
using UnityEngine;
using System.Collections;

public class TeleportOuput : MonoBehaviour {

    public Transform exit;
    public SpriteRenderer portal;
    public Color lit;
    public Color unlit;
    public ParticleSystem parti;

    public Animator anim;

    float t;

    void Start()
    {
        portal.color = unlit;
    }

    public void Pulse()
    {
        parti.Play();
        anim.SetTrigger("Exit");
        // Stopping first restarts the fade, so back-to-back teleports never run two fades at once.
        StopCoroutine("_Pulse");
        StartCoroutine("_Pulse");
        
    }

    public IEnumerator _Pulse()
    {
        portal.color = lit;
        yield return new WaitForSeconds(0.6f);
        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            portal.color = Color.Lerp(lit, unlit, t);
            yield return null;
        }
    }
}
