/*
 * Tracks one world's star total and awards a tiered badge from it, storing everything in
 * PlayerPrefs keys that start with type. On Awake, SetBadge either shows the saved badge or, for a
 * world already marked complete, schedules CheckWorldComplete. That method marks the world
 * complete from levelsUnlocked and calls CheckNewBadges, which sums the level buttons' stars and
 * picks a badge tier. A new tier starts CongratsAnim, which raises the shared ExitBadge.waiter
 * flag and polls until ExitBadge clears it, then swaps the displayed badge and refreshes the star
 * label.
 */
using UnityEngine;
using System.Collections;
using GS_Social;

public class BadgeScript : MonoBehaviour
{
    public string type;
    int grandTotal;

    [Header("Caches")]
    public GameObject gratsPanel;
    public GameObject BgCollider;
    public UI2DSprite[] badgeSocketSprite;
    public UI2DSprite[] dummyBadge;
    public UI2DSprite[] badgeTitle;
    public GameObject[] badgeRank;

    public LevelSelectButton[] levelSelectButtons;
    public UILabel starTracker;

    public GameObject[] worldBadge;

    // Use this for initialization
    void Awake()
    {
        SetBadge();
    }

    void SetBadge()
    {
        // A saved badge level is an index from 0 to 3 into badgeSocketSprite and worldBadge. The
        // tracker recounts the stars because no count has been made yet on this path.
        if (PlayerPrefs.HasKey(type + "_badgeLevel"))
        {
            int badgeLevel = PlayerPrefs.GetInt(type + "_badgeLevel");
            badgeSocketSprite[badgeLevel].gameObject.SetActive(true);
            worldBadge[badgeLevel].SetActive(true);
            UpdateStarTracker(true);
        }
        else
        {
            if (PlayerPrefs.HasKey(type + "_complete") && !PlayerPrefs.HasKey(type + "_badgeLevel"))
            {
                // The 0.5 second delay runs the check after Awake. CheckWorldComplete then takes
                // its else branch, because the complete key exists.
                Invoke("CheckWorldComplete", 0.5f);
            }
        }
    }

    public void CheckWorldComplete()
    {
        if (!PlayerPrefs.HasKey(type + "_complete"))
        {
            int requirement = 0;
            // Each requirement is the levelsUnlocked value needed to count this world as done. A
            // type outside w1 to w6 leaves the requirement at 0, which any stored count meets.
            switch (type)
            {
                case "w1":
                    requirement = 13;
                    break;
                case "w2":
                    requirement = 25;
                    break;
                case "w3":
                    requirement = 37;
                    break;
                case "w4":
                    requirement = 49;
                    break;
                case "w5":
                    requirement = 61;
                    break;
                case "w6":
                    requirement = 73;
                    break;
            }
            if (PlayerPrefs.GetInt("levelsUnlocked") >= requirement)
            {
                PlayerPrefs.SetInt(type + "_complete", 1);
                CheckNewBadges();
            }
        }
        else
        {
            CheckNewBadges();
        }
    }

    public void CheckNewBadges()
    {
        grandTotal = 0;
        foreach (LevelSelectButton b in levelSelectButtons)
        {
            grandTotal += b.n_stars;
        }

        // -1 means no new tier. The ranges 12–24, 25–29, 30–35 and 36 or more don't overlap, so at
        // most one tier is chosen. For example, 27 stars with socket 1 inactive gives level 1.
        // Under 12 stars gives no badge, but the total is still saved.
        int setBadgeLevel = -1;

        // Only a total above the last saved one is processed, so a recheck with unchanged stars
        // does nothing. The key reads as 0 when it is missing.
        if (grandTotal > PlayerPrefs.GetInt(type + "_totalStar"))
        {
            //star count checking
            if (grandTotal >= 12 && grandTotal <= 24 && !badgeSocketSprite[0].gameObject.activeSelf)
            {
                setBadgeLevel = 0;
            }
            if (grandTotal > 24 && grandTotal <= 29 && !badgeSocketSprite[1].gameObject.activeSelf)
            {
                setBadgeLevel = 1;
            }
            if (grandTotal > 29 && grandTotal <= 35 && !badgeSocketSprite[2].gameObject.activeSelf)
            {
                setBadgeLevel = 2;
            }
            if (grandTotal >= 36 && !badgeSocketSprite[3].gameObject.activeSelf)
            {
                setBadgeLevel = 3;
            }


            if (setBadgeLevel != -1)
            {
                // The level is saved before the coroutine starts because CongratsAnim reads it
                // back from PlayerPrefs.
                PlayerPrefs.SetInt(type + "_badgeLevel", setBadgeLevel);
                StartCoroutine("CongratsAnim");
            }
            PlayerPrefs.SetInt(type + "_totalStar", grandTotal);
            PlayerPrefs.Save();
        }
    }

    void UpdateStarTracker(bool calculateStars)
    {
        starTracker.gameObject.SetActive(true);

        if (calculateStars)
        {
            grandTotal = 0;
            foreach (LevelSelectButton b in levelSelectButtons)
            {
                grandTotal += b.n_stars;
            }
        }

        // With calculateStars false, the label shows the grandTotal left by the last
        // CheckNewBadges call.
        starTracker.text = grandTotal + "/36";
        if (grandTotal >= 36)
        {
            starTracker.color = Color.yellow;
        }
    }

    IEnumerator CongratsAnim()
    {
        // This flag is cleared by ExitBadge.HideCongrats, and the loop further down waits for
        // that.
        ExitBadge.waiter = true;

        yield return new WaitForSeconds(0.5f);
        gratsPanel.SetActive(true);
        BgCollider.SetActive(true);
        if (SoundMaster.me)
        {
            SoundMaster.me.PlayBadge();
            SoundMaster.me.KillWin();
        }

        int whichBadge = PlayerPrefs.GetInt(type + "_badgeLevel");

        dummyBadge[whichBadge].enabled = true;
        badgeRank[whichBadge].SetActive(true);

        LevelManager.instance.badgeCongrats.SetTrigger("Congrats");
		
        if (whichBadge == 3)
        {
            // For example, type "w1" gives the achievement id "W1_Perfect", which is passed with
            // the value 100.
            string badge = type.ToUpper() + "_Perfect";
            GS_SocialManager.Instance.UnlockAchievement(badge, 100);
            print(badge);
        }

        while (ExitBadge.waiter)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // All four slots are hidden so only the newly earned badge shows. Both arrays need at
        // least four entries.
        for (int j = 0; j < 4; j++)
        {
            worldBadge[j].SetActive(false);
            badgeSocketSprite[j].gameObject.SetActive(false);
        }

        badgeSocketSprite[whichBadge].gameObject.SetActive(true);
        worldBadge[whichBadge].SetActive(true);

        UpdateStarTracker(false);
    }
}
