/*
 * Gives a cloud a random sprite, size, start spot and speed, then keeps it drifting between
 * CivilianManager's left and right nodes. Each movement coroutine starts the other on reaching its
 * limit, so one runs at a time.
 */
using UnityEngine;
using System.Collections;

public class ShopCloud : MonoBehaviour
{
    float speed = 0.01f; 
    // Use this for initialization
    void Start()
    {
        float xPos = Random.Range(-0.35f, 0.35f);
        float yPos = Random.Range(-0.125f, 0.33f);
        // Scale and position are local, so these ranges are relative to the parent.
        float ranScale = Random.Range(0.05f, 0.2f);
        speed = Random.Range (0.002f, 0.02f);
        GetComponent<SpriteRenderer>().sprite = CivilianManager.instance.cloudType[Random.Range(0, CivilianManager.instance.cloudType.Length)];
        transform.localScale = new Vector3(ranScale, ranScale, ranScale);
        transform.localPosition = new Vector3(xPos, yPos, 0);
        // Integer Random.Range(0, 2) returns 0 or 1, giving each first direction an even chance.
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
        // The limit is read once per pass and compared with this cloud's local x.
        float xLimit = CivilianManager.instance.nodeRight.localPosition.x;
        while (transform.localPosition.x < xLimit)
        {
            // Scaling by deltaTime makes the speed per second rather than per frame.
            transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0));
            yield return null;
        }
        StartCoroutine("MoveLeft");
    }

    IEnumerator MoveLeft()
    {
        float xLimit = CivilianManager.instance.nodeLeft.localPosition.x;
        while (transform.localPosition.x > xLimit)
        {
            transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
            yield return null;
        }
        StartCoroutine("MoveRight");
    }

}
