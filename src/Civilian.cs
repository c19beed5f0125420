/*
 * Makes a pooled pedestrian walk back and forth along the line between CivilianManager's left and
 * right nodes. Awake sets its look once: gender trigger, size, small vertical offset and colour.
 * Each time it is enabled, SetDirection places it at a random point and starts MoveRight or
 * MoveLeft. A walk has a random speed and length; stopping short of a node leads to an idle pause
 * and another SetDirection call. Reaching a node turns the civilian off, which frees it for
 * CivilianManager to reuse.
 */
using UnityEngine;
using System.Collections;

public class Civilian : MonoBehaviour 
{
	public SpriteRenderer rend;
	public Animator anim;

	private float speed = 0.02f;
	private float minSpeed = 0.005f;
	private float maxSpeed = 0.025f;
	private float minTime = 1f;
	private float maxTime = 8f;
    private float minIdle = 0.5f;
    private float maxIdle = 3f;

	private float dir;

	private float dest;
	private float destLeft;
	private float destRight;

	float duration;
	float elapsed;

    /// <summary>
    /// CivilianManager.instance must already be set here; the node positions are read once and
    /// kept.
    /// </summary>
    void Awake()
    {
        destLeft = CivilianManager.instance.nodeLeft.localPosition.x;
        destRight = CivilianManager.instance.nodeRight.localPosition.x;
		if(Random.Range(0, 2) == 0)
			anim.SetTrigger ("Male");
		else
			anim.SetTrigger ("Female");

		// Size, y offset and colour are chosen once per object, so a reused civilian looks the
		// same each time it returns.
		float scale = Random.Range (0.024f, 0.042f);
        transform.localScale = new Vector3(scale, scale, scale);

        transform.localPosition = new Vector3(0f, Random.Range(-0.008f, 0.007f), 0f);
        rend.color = CivilianManager.instance.civColor[Random.Range(0, CivilianManager.instance.civColor.Length)];
    }

    void OnEnable()
    {
		StartCoroutine(SetDirection(true));
    }

    IEnumerator SetDirection(bool randomPos)
    {
        Vector3 pos = new Vector3(0f, transform.localPosition.y, 0f);
		// elapsed is shared with MoveRight and MoveLeft and is reset here, so every walk measures
		// its duration from zero.
		elapsed = 0f;

        if (Random.Range(0, 2) == 0)
        {
            if(randomPos)
            {
                // A civilian walking right starts somewhere between the left node and x 0; for
                // example, with the left node at -5 it starts anywhere from -5 to 0.
                pos.x = Random.Range(CivilianManager.instance.nodeLeft.localPosition.x, 0f);
                transform.localPosition = pos;
            }

            yield return new WaitForSeconds(Random.Range(0f, 2f));
            // The walk is started by name as a new coroutine, and this coroutine ends after that.
            StartCoroutine("MoveRight");
        }
        else
        {
            if(randomPos)
            {
                pos.x = Random.Range(0f, CivilianManager.instance.nodeRight.localPosition.x);
                transform.localPosition = pos;
            }

            yield return new WaitForSeconds(Random.Range(0f, 2f));
            StartCoroutine("MoveLeft");
        }
    }

    IEnumerator MoveRight()
    {
        speed = Random.Range(minSpeed, maxSpeed);
		duration = Random.Range (minTime, maxTime);
        rend.flipX = false;
        dest = destRight;
        dir = 1;

		anim.SetTrigger ("Walk");

        // The walk stops at whichever comes first, the destination or the end of the random
        // duration of 1 to 8 seconds.
        while (transform.localPosition.x < dest && elapsed < duration)
        {
            transform.Translate(new Vector3(dir * speed * Time.deltaTime, 0f, 0f));
			elapsed += Time.deltaTime;
            yield return null;
        }

        // Turning the object off at the node ends the walk; the next time it is enabled, OnEnable
        // gives it a new random position.
        if (transform.localPosition.x >= dest)
            gameObject.SetActive(false);
        else
        {
			anim.SetTrigger ("Stand");
			yield return new WaitForSeconds(Random.Range(minIdle, maxIdle));
            // Without a random position, the civilian turns from where it stands; each walk starts
            // the next, so there is no loop.
            StartCoroutine(SetDirection (false));
        }
    }

    IEnumerator MoveLeft()
    {
        speed = Random.Range(minSpeed, maxSpeed);
        duration = Random.Range(minTime, maxTime);
        rend.flipX = true;
        dest = destLeft;
        dir = -1;

		anim.SetTrigger ("Walk");

        while (transform.localPosition.x > dest && elapsed < duration)
        {
            transform.Translate(new Vector3(dir * speed * Time.deltaTime, 0f, 0f));
            elapsed += Time.deltaTime;
            yield return null;
        }

        if (transform.localPosition.x <= dest)
            gameObject.SetActive(false);
        else
        {
			anim.SetTrigger ("Stand");
			yield return new WaitForSeconds(Random.Range(minIdle, maxIdle));
            StartCoroutine(SetDirection (false));
        }
    }
}
