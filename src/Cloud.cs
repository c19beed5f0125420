/*
 * When something collides with this cloud, calls CloudKill on its Sugar, makes it a child of the
 * cloud, and plays particles at its position.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	public ParticleSystem parti;
    public bool movingCloud;

    void OnCollisionEnter2D(Collision2D other)
    {
        other.gameObject.GetComponent<Sugar>().CloudKill();
        other.transform.parent = transform;
        parti.transform.position = other.transform.position;
        parti.Play();
    }
}
