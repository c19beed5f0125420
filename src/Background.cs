using UnityEngine;

/// <summary>
/// Moves the object sideways every frame at speed units per second; negative speed scrolls left.
/// </summary>
public class Background : MonoBehaviour
{

    public float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector2(speed * Time.deltaTime, 0));

    }
}
