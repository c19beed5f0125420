/*
 * Closes the badge congratulations screen and plays a world's closing story once. Awesome plays
 * sounds and starts HideCongrats a single time. That coroutine fades the congrats widget out,
 * hides the panel pieces and clears the static waiter flag, which releases the wait loop in
 * BadgeScript.CongratsAnim. It then calls CinematicCheck, which starts a per-world story and
 * reports world-completion analytics, the first time only.
 */
using UnityEngine;
using System.Collections;

public class ExitBadge : MonoBehaviour
{
    public UIWidget[] widgetList;
    public GameObject continueButton;
    public GameObject BgCollider;
    public BadgeScript[] badgeScript;

    bool clicked;
    /// <summary>
    /// Static so that BadgeScript can set it and poll it. It is true while a congrats screen is up
    /// and is cleared at the end of HideCongrats.
    /// </summary>
    public static bool waiter;

    // Use this for initialization
    void Start()
    {
        clicked = false;
    }

    public void Awesome()
    {
        // clicked is never reset in this class, so repeated presses during or after the fade do
        // nothing.
        if (!clicked)
        {
            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(0);
                SoundMaster.me.BackToMenu();
                SoundMaster.me.EndBadge();
            }
            StartCoroutine("HideCongrats");
            clicked = true;
        }
    }

    IEnumerator HideCongrats()
    {
        AnimatedAlpha grats = LevelManager.instance.badgeCongrats.GetComponent<AnimatedAlpha>();
        // Alpha drops by twice the frame time each frame, so the fade from 1 to 0 takes about 0.5
        // seconds. At 60 fps, for example, it drops by roughly 0.033 per frame.
        float alphaTimer = 1f;
        while (alphaTimer > 0)
        {
            grats.alpha = alphaTimer;
            alphaTimer -= Time.deltaTime * 2;
            yield return new WaitForEndOfFrame();
        }
        //end congrats anim
        BgCollider.SetActive(false);
        grats.gameObject.SetActive(false);
        continueButton.SetActive(false);
        // waiter is cleared only after the panel is hidden, so BadgeScript swaps the displayed
        // badge once the fade has finished.
        waiter = false;
        CinematicCheck();
    }

    void CinematicCheck()
    {
        // world selects which story key to check. Values outside 1 to 6 match no case and do
        // nothing.
        int world = LevelManager.instance.world;
        switch (world)
        {
            case 1:
                // The story key also serves as a once-only flag: it is set right after the story
                // starts, so the story and the analytics call run only the first time a world
                // reaches here. Each case passes that world's saved star total, such as
                // w1_totalStar for world 1, along with cash, shop counts and the ad petrol count.
                if (!PlayerPrefs.HasKey("suburb3"))
                {
                    StoryManager.instance.StartStory("suburb3");
                    PlayerPrefs.SetInt("suburb3", 1);
                    Analytix.WorldComplete(world, PlayerPrefs.GetInt("w1_totalStar"), PlayerPrefs.GetInt("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount, ShopManager.instance.shopLevel);
                }
                break;
            case 2:
                if (!PlayerPrefs.HasKey("tropica3"))
                {
                    StoryManager.instance.StartStory("tropica3");
                    PlayerPrefs.SetInt("tropica3", 1);
                    Analytix.WorldComplete(world, PlayerPrefs.GetInt("w2_totalStar"), PlayerPrefs.GetInt("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount, ShopManager.instance.shopLevel);
                }
                break;
            case 3:
                if (!PlayerPrefs.HasKey("bigcity3"))
                {
                    StoryManager.instance.StartStory("bigcity3");
                    PlayerPrefs.SetInt("bigcity3", 1);
                    Analytix.WorldComplete(world, PlayerPrefs.GetInt("w3_totalStar"), PlayerPrefs.GetInt("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount, ShopManager.instance.shopLevel);
                }
                break;
            case 4:
                if (!PlayerPrefs.HasKey("skyrose3"))
                {
                    StoryManager.instance.StartStory("skyrose3");
                    PlayerPrefs.SetInt("skyrose3", 1);
                    Analytix.WorldComplete(world, PlayerPrefs.GetInt("w4_totalStar"), PlayerPrefs.GetInt("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount, ShopManager.instance.shopLevel);
                }
                break;
            case 5:
                if (!PlayerPrefs.HasKey("winter3"))
                {
                    StoryManager.instance.StartStory("winter3");
                    PlayerPrefs.SetInt("winter3", 1);
                    Analytix.WorldComplete(world, PlayerPrefs.GetInt("w5_totalStar"), PlayerPrefs.GetInt("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount, ShopManager.instance.shopLevel);
                }
                break;
            case 6:
                if (!PlayerPrefs.HasKey("dream3"))
                {
                    StoryManager.instance.StartStory("dream3");
                    PlayerPrefs.SetInt("dream3", 1);
                    Analytix.WorldComplete(world, PlayerPrefs.GetInt("w6_totalStar"), PlayerPrefs.GetInt("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount, ShopManager.instance.shopLevel);
                }
                break;
        }
    }
}
