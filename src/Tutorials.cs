/*
 * Runs the three-part first tutorial, showing one entry of tutorialItems and one tick per part.
 * Update watches for a drag while part two is active, and SugarMaker triggers the other
 * completions. tutorialItems, tick and tutLine must be assigned, and SugarMaker.instance must
 * exist when part one starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Step 2 (drag) runs first. Completing it starts step 1 (tap the dispenser), completing that
/// starts step 3, and SugarMaker reports step 3.
/// </summary>
public class Tutorials : MonoBehaviour
{
    public static Tutorials instance;

    public TutorialLine tutLine;
    public GameObject[] tutorialItems;
    bool step2;
    Vector2 previousPosition;

    public GameObject[] tick;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Step2Start();
    }

    void Update()
    {
        if (step2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                previousPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                if ((Vector2)Input.mousePosition - previousPosition != new Vector2(0, 0))
                {
                    // Distance is measured from the press point, so a drag totalling more than 100
                    // pixels completes it, not one that fast in a single frame.
                    if ((((Vector2)Input.mousePosition - previousPosition).magnitude > 100))
                    {
                        Step2Complete();
                    }
                }
            }
        }
    }

    ///PART 1///

    void Step1Start()
    {
        tutorialItems[0].SetActive(true);
        SugarMaker.instance.Tutorial1();

        // Turning step2 off stops Update from completing step 2 again.
        step2 = false;

    }

    public void Step1Complete()
    {
        StartCoroutine("FadeOff", tutorialItems[0]);
        tick[0].SetActive(true);
        Step3Start();
    }

    ///PART 2///

    void Step2Start()
    {
        tutorialItems[1].SetActive(true);
        tutLine.Draw();

        step2 = true;
    }

    public void Step2Complete()
    {
        tutLine.Stop();
        tick[1].SetActive(true);
        Step1Start();

    }

    ///PART 3///

    void Step3Start()
    {
        tutorialItems[2].SetActive(true);
    }

    public void Step3Complete()
    {
        StartCoroutine("FadeOff", tutorialItems[2]);
        tick[2].SetActive(true);
    }

    public void HideStuff()
    {
        foreach (GameObject tut in tutorialItems)
        {
            tut.SetActive(false);
        }
    }

    IEnumerator FadeOff(GameObject thing)
    {
        // Deactivates the object at once rather than fading it.
        thing.SetActive(false);
        yield return null;
    }
}
