/*
 * Counts clicks on this object and, from the second click on, hides every tutorial arrow in
 * tutorials_2.
 */
using UnityEngine;

public class DrawCollider : MonoBehaviour
{
    public GameObject[] tutorials_2;

    float clickCount;

    void Update()
    {
        print(clickCount);
    }

    void OnMouseDown()
    {
        clickCount++;
        print("working");
        if (clickCount > 1)
        {
            foreach (GameObject g in tutorials_2) //hide all tutorials arrow
            {
                g.SetActive(false);
            }
        }
    }

}
