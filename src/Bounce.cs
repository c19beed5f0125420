/*
 * Acts as a cannon: anything entering its trigger is moved to TelePosition and gets its
 * Rigidbody2D velocity set to forceValue along this object's rotated up axis, with an animation,
 * particles and a sound.
 */
using UnityEngine;

public class Bounce : MonoBehaviour
{
    public float forceValue;
    public Transform TelePosition;
    public Animator anim;
    public ParticleSystem parti;

    Vector2 newForce;

    [Header("Set to true if the dirAngle of a cannon can change during gameplay")]
    public bool dynamicCannon;

    void Start()
    {
        // Rotating (0, forceValue) by the transform's rotation gives the launch velocity. It is
        // cached here, and dynamicCannon recalculates it on each shot.
        newForce = transform.rotation * new Vector2(0f, forceValue);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        other.transform.position = TelePosition.position;
        anim.SetTrigger("Shoot");
        parti.Play();
        if (SoundMaster.me)
        {
            SoundMaster.me.PlayDynamic(40, Random.Range(0.95f, 1.05f));
        }

        if (dynamicCannon)
        {
            newForce = transform.rotation * new Vector2(0f, forceValue);
        }

        other.GetComponent<Rigidbody2D>().velocity = newForce;

    }
}
