using UnityEngine;

public class DrawCollider : MonoBehaviour
{
    public GameObject[] tutorials_2;

    float downTimer;

    void Update()
    {
        print(downTimer);
    }

    /// <summary>
    /// The first click is ignored; tutorial arrows hide from the second click on.
    /// </summary>
    void OnMouseDown()
    {
        downTimer++;
        print("working");
        if (downTimer > 1)
        {
            foreach (GameObject g in tutorials_2) //hide all tutorials arrow
            {
                g.SetActive(false);
            }
        }
    }

}
