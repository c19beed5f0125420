/*
 * Drives a pooled car across the street once each time it is enabled. OnEnable picks a random
 * sprite and a direction. Cars going right start at the left node at height top and z 0.05. Cars
 * going left start at the right node at height bot and z 0. Each car moves at a random speed until
 * it passes the far node and then turns itself off, so CivilianManager can activate it again.
 */
using UnityEngine;
using System.Collections;

public class CivilianCar : MonoBehaviour 
{	
	public SpriteRenderer rend;

	private float speed = 0.02f;
	private float minSpeed = 0.25f;
	private float maxSpeed = 0.4f;
	private float top = 0.015f;
	private float bot = -0.015f;
	
	private float dir;
	
	private float dest;
	private float destLeft;
	private float destRight;
	
	void Awake()
	{
        destLeft = CivilianManager.instance.nodeLeft.localPosition.x;
        destRight = CivilianManager.instance.nodeRight.localPosition.x;
    }

    void OnEnable()
    {
        // Random.Range with ints leaves out the upper bound, so indices 0 to 23 are picked and
        // carType must hold at least 24 sprites.
        GetComponent<SpriteRenderer>().sprite = CivilianManager.instance.carType[Random.Range(0, 24)];

        SetDirection();
    }

    private void SetDirection()
    {
        if (Random.Range(0, 2) == 0)
        {
            StartCoroutine("MoveRight");
        }
        else
        {
            StartCoroutine("MoveLeft");
        }
    }
	
	IEnumerator MoveRight()
	{
		// The starting position is set again on every enable, so a reused car always starts from
		// its own edge of the street.
		transform.localPosition = new Vector3 (destLeft, top, 0.05f);
		speed = Random.Range (minSpeed, maxSpeed);
		rend.flipX = false;
		dest = destRight;
		dir = 1;
		
		while(transform.localPosition.x < dest)
		{
			transform.Translate (new Vector3 (dir * speed * Time.deltaTime, 0f, 0f));
			yield return null;
		}

        // Turning the car off lowers the active count that CivilianManager's Traffic loop checks.
        gameObject.SetActive(false);
	}
	
	IEnumerator MoveLeft()
	{
		transform.localPosition = new Vector3 (destRight, bot, 0f);
		speed = Random.Range (minSpeed, maxSpeed);
		rend.flipX = true;
		dest = destLeft;
		dir = -1;
		
		while(transform.localPosition.x > dest)
		{
			transform.Translate (new Vector3 (dir * speed * Time.deltaTime, 0f, 0f));
			yield return null;
		}

        gameObject.SetActive(false);
	}
}
