/*
 * Hides every tutorial object in myItems at start once the saved TutorialFinished flag is true.
 */
using UnityEngine;

public class InitializeTutorial : MonoBehaviour
{

    public GameObject[] myItems;

    // Use this for initialization
    void Start()
    {
        if (boolPrefs.GetBool("TutorialFinished"))
        {
            foreach (GameObject go in myItems)
            {
                go.SetActive(false);
            }
        }
    }
}
