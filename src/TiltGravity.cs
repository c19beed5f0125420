/*
 * Tilts 2D gravity from the accelerometer's x reading each physics step. Beyond 0.4 either way it
 * turns gravity sideways and shows that side's group, with stronger tilts lighting more arrows;
 * inside that band it restores straight-down gravity and hides both groups. In tutorial mode a
 * hint appears after a second, and the first tilt past 0.65 shows a tick and ends the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiltGravity : MonoBehaviour
{
    float hori;
    float verti;
    bool tilted;

    public GameObject leftGroup;
    public GameObject rightGroup;

    public Image[] arrow;

    float defaultGravity;

    [Header("TUTORIAL")]
    public bool tutorial;
    public GameObject phoneRoot;
    public GameObject tick;

    void Start()
    {
        // Downward gravity, also the value restored when the device returns to level.
        defaultGravity = -9.81f;
        tilted = false;
        if (tutorial) Invoke("ShowTut", 1f);
    }

    void ShowTut()
    {
        // Not once the tilt has already passed the tutorial.
        if (tutorial) phoneRoot.SetActive(true);
    }
    
    void FixedUpdate()
    {
        hori = Input.acceleration.x;
        verti = Input.acceleration.y;

        if (hori > 0.4f)
        {
            tilted = true;
            // Sideways pull grows with tilt and downward pull shrinks: x 0.5 gives (4.905,
            // -4.905).
            Physics2D.gravity = new Vector2(hori * -defaultGravity, defaultGravity * (1-Mathf.Abs(hori)));

            if (!rightGroup.activeSelf)
            {
                rightGroup.SetActive(true);
            }

            // Arrows 2 and 3 belong to the right side and 0 and 1 to the left; the outer one
            // lights only from 0.9.
            if (hori >= 0.65f)
            {
                arrow[2].enabled = true;
                if (tutorial)
                {
                    TutorialSuccess();
                }

                if (hori >= 0.9f)
                {
                    if (!arrow[3].enabled)
                    {
                        arrow[3].enabled = true;
                    }
                }
            }
            else
            {
                arrow[2].enabled = false;
                arrow[3].enabled = false;
            }
        }
        else if (hori < -0.4f)
        {
            tilted = true;
            Physics2D.gravity = new Vector2(hori * -defaultGravity, defaultGravity * (1-Mathf.Abs(hori)));

            if (!leftGroup.activeSelf)
            {
                leftGroup.SetActive(true);
            }

            if (hori <= -0.65f)
            {
                arrow[0].enabled = true;
                if (tutorial)
                {
                    TutorialSuccess();
                }

                if (hori <= -0.9f)
                {
                    if (!arrow[1].enabled) {
                        arrow[1].enabled = true;
                    }
                }
            }
            else
            {
                arrow[0].enabled = false;
                arrow[1].enabled = false;
            }

            
        }
        else
        {
            // tilted makes the reset happen once per return to level instead of every step.
            if (tilted)
            {
                tilted = false;
                if (rightGroup.activeSelf)
                {
                    rightGroup.SetActive(false);
                }

                if (leftGroup.activeSelf)
                {
                    leftGroup.SetActive(false);
                }

                Physics2D.gravity = new Vector2(0, defaultGravity);
            }
        }
    }

    void TutorialSuccess()
    {
        tick.SetActive(true);
        tutorial = false;
        phoneRoot.gameObject.SetActive(false);
    }

}
