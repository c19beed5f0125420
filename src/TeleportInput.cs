/*
 * Moves anything entering its trigger to the linked output's exit, keeping its speed but pointing
 * its velocity along the output's up direction, then plays sound, particles and animations on both
 * portals.
 */
using UnityEngine;
using System.Collections;

public class TeleportInput : MonoBehaviour {

    public TeleportOuput m_output;
    public SpriteRenderer portal;
    public Animator anim;

    public Color lit;
    public Color unlit;
    public ParticleSystem parti;
    float t;
    Vector2 v;

    public bool rigged;
    public bool invert;

    public bool flipX;
    public bool flipY;

	void Start () {
        portal.color = lit;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // With no output linked, entries are ignored.
        if (m_output != null)
        {
            other.transform.position = m_output.exit.position;
            if (SoundMaster.me) SoundMaster.me.PlayDynamic(39, Random.Range(0.95f, 1.05f));

            float speed = other.attachedRigidbody.velocity.magnitude;
            // The entering collider needs an attached Rigidbody2D; a body entering at 5 units per
            // second leaves at 5 along the exit's up.
            other.attachedRigidbody.velocity = m_output.transform.up * speed;

            PulseBoth();
        }
    }

    void PulseBoth()
    {
        m_output.Pulse();
        parti.Play();
        anim.SetTrigger("Enter");
        
    }

    IEnumerator Pulse()
    {
        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            portal.color = Color.Lerp(lit, unlit, t);
            yield return null;
        }
    }
}
