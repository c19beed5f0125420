/*
 * Closes the world page opened from a level button, either instantly or through an animation. Both
 * paths start the level button's HideShip coroutine, re-enable the level colliders, the toggled
 * objects and the parent collider, hide the page and clear LevelButton.pressed. The animated path
 * can also show a rating prompt after hiding a flashing exit button.
 */
using UnityEngine;
using System.Collections;

public class ExitButton : MonoBehaviour
{
    public GameObject worldPage;
    public GameObject worldConstruct;
    public GameObject[] toggleObjects;
    public LevelButton levelButtonScript;
    public BoxCollider parent;
    Animator worldPageAnim;
    public bool closing;
    bool queRating;
    float alphaTimer = 1f;

    // Use this for initialization
    void Start()
    {
        worldPageAnim = worldPage.GetComponent<Animator>();
    }

    public void InstantClose()
    {
        levelButtonScript.StartCoroutine("HideShip");
        LevelManager.instance.ToggleLevelColliders(true);
        foreach (GameObject go in levelButtonScript.toggleObjects)
        {
            go.SetActive(true);
        }
        parent.enabled = true;
        worldPage.SetActive(false);
        LevelButton.pressed = false;
    }

    public void OnClick()
    {
        // closing blocks a second click while ReverseAnimation is running. The LevelButton.pressed
        // check ignores clicks when no page is open.
        if (LevelButton.pressed && !closing)
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            MenuSound.instance.MenuPop();
            levelButtonScript.StartCoroutine("HideShip");
            LevelManager.instance.ToggleLevelColliders(true);
            StartCoroutine("ReverseAnimation");
        }
    }

    void OnHover(bool isOver)
    {
        if (isOver)
        {
            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(1);
            }

            transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    IEnumerator ReverseAnimation()
    {
        closing = true;
        worldPageAnim.SetTrigger("Disappear");
        if (LevelManager.instance.flashingExit)
        {
            LevelManager.instance.HideFlashExitButton();
            queRating = true;
        }

        // The wait gives the Disappear animation time to play before the page is deactivated. The
        // rating prompt shows only if the flashing exit was hidden and no RatedGame key exists.
        yield return new WaitForSeconds(0.5f);
        if (queRating && !PlayerPrefs.HasKey("RatedGame"))
        {
            AppAdvisory.VSRATE.RateUsManager.self.RateFadeIn();
            queRating = false;
        }

        foreach (GameObject go in levelButtonScript.toggleObjects)
        {
            go.SetActive(true);
        }
        parent.enabled = true;
        worldPage.SetActive(false);
        LevelButton.pressed = false;
        closing = false;
    }
}
