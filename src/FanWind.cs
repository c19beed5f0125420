/*
 * Applies a fan's wind to bodies inside its triggers, with the behaviour chosen by type. "outer"
 * damps their velocity, and "force" pushes them along the parent's up direction while capping
 * their speed.
 */
using UnityEngine;

public class FanWind : MonoBehaviour
{
    public string type;
    public string position;
    public float maxWindSpeed = 50f;
    float maxDistance = 10f;
    public BoxCollider2D outer, inner, force;
    Quaternion parentDir;

    // Use this for initialization
    void Start()
    {
        // The parent's rotation is captured once, so turning the fan later doesn't change the push
        // direction.
        parentDir = transform.parent.transform.rotation;
    }

    void OnTriggerStay2D(Collider2D c)
    {
        switch (type)
        {
            case "inner":
                float distance = Vector2.Distance(transform.position, c.transform.position);
                Interpolate.Function ease = Interpolate.Ease(Interpolate.EaseType.EaseOutExpo);
                float result = ease(maxWindSpeed, 5f, distance, maxDistance);
                break;
            case "outer":
                // This runs on every physics step of overlap, so velocity shrinks by 2% each step,
                // for example from 10 to 9.8 to 9.604.
                c.GetComponent<Rigidbody2D>().velocity = c.gameObject.GetComponent<Rigidbody2D>().velocity * 0.98f;
                break;
            case "force":
                if (c.gameObject.GetComponent<Rigidbody2D>().velocity.magnitude < maxWindSpeed)
                {
                    c.GetComponent<Rigidbody2D>().AddForce(parentDir * new Vector2(0f, maxWindSpeed));
                }
                // Above the cap, speed is set to maxWindSpeed plus 10 in the same direction. With
                // the default of 50, for example, a speed of 70 becomes 60.
                if (c.gameObject.GetComponent<Rigidbody2D>().velocity.magnitude > maxWindSpeed)
                {
                    c.gameObject.GetComponent<Rigidbody2D>().velocity = c.GetComponent<Rigidbody2D>().velocity.normalized * (maxWindSpeed + 10f);
                }
                break;
        }
    }
}
