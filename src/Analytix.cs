/*
 * Reports player actions to Unity Analytics as custom events through static methods that keep no
 * state, so callers use them without an instance. Some methods put values into the event name
 * itself, which gives each level, world, pet or upgrade value its own event name. Others attach
 * the values as a parameter dictionary under one fixed name. PetrolRefill and CompanyUpgrade read
 * the saved "levelsUnlocked" value themselves instead of taking it as an argument.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Analytix : MonoBehaviour
{
    public static void NewPlayer()
    {
        Analytics.CustomEvent("NewPlayer");
    }
    public static void PetPurchase(string petType, int petCount, bool byAds)
    {
        // The flag is sent as 0 or 1 rather than as a bool; for example, byAds true is reported as
        // 1.
        int adsBool;
        if (byAds)
            adsBool = 1;
        else
            adsBool = 0;

        // Type and count become part of the event name, so petType "cat" with petCount 2 gives the
        // event "cat 2 Bought".
        Analytics.CustomEvent((petType + " " + petCount + " Bought"), new Dictionary<string, object>
        {
            { "Bought By Watching Ads", adsBool },
        });
    }

    public static void LevelStarted(int level)
    {
        Analytics.CustomEvent("Level Started", new Dictionary<string, object>
        {
            { "Level", level },
        });
    }

    public static void LevelComplete(int level, int stars, int retries, float elapsed)
    {
        // Each level gets its own event name, for example level 5 gives "Level 5 Complete".
        Analytics.CustomEvent("Level " + level + " Complete", new Dictionary<string, object>
        {
            { "Stars", stars },
            { "Retries", retries },
            { "ElapsedTime", elapsed }
        });
    }

    public static void LevelReached(int level, int money, int dogs, int birds, int cats, int petrol)
    {
        Analytics.CustomEvent("Level Reached", new Dictionary<string, object>
        {
            { "Level", level },
            { "Money", money },
            { "Dogs", dogs },
            { "Birds", birds },
            { "Cats", cats },
            { "Petrol", petrol }
        });
    }

    public static void WorldComplete(int whichWorld, int totalStars, int money, int dogs, int birds, int cats, int petrol, int shopLevel)
    {
        // Only whichWorld 1 to 6 has a name; any other value leaves this empty, so world 7 would
        // give "W7  Complete" with two spaces.
        string worldName = string.Empty;
        switch (whichWorld)
        {
            case 1:
                worldName = "Suburbville";
                break;
            case 2:
                worldName = "Tropica";
                break;
            case 3:
                worldName = "BigCity";
                break;
            case 4:
                worldName = "SkyRose";
                break;
            case 5:
                worldName = "Winterway";
                break;
            case 6:
                worldName = "DreamTower";
                break;
        }

        // For example, whichWorld 3 gives the event "W3 BigCity Complete".
        Analytics.CustomEvent("W"+whichWorld+" "+worldName+" Complete", new Dictionary<string, object>
        {
            { "TotalStars", totalStars },
            { "Money", money },
            { "Dogs", dogs },
            { "Birds", birds },
            { "Cats", cats },
            { "Petrol", petrol },
            { "ShopLevel", shopLevel }
        });
    }

    public static void PetrolRefill()
    {
        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        Analytics.CustomEvent("Petrol Refilled", new Dictionary<string, object>
        {
            { "Level Reached", PlayerPrefs.GetInt("levelsUnlocked") },
        });
    }

    public static void CompanyUpgrade(int level)
    {
        // The level is part of the name, so level 2 gives "Upgraded to Lv2".
        Analytics.CustomEvent("Upgraded to Lv"+level, new Dictionary<string, object>
        {
            { "Level Reached", PlayerPrefs.GetInt("levelsUnlocked") },
        });
    }
    public static void InterstitialCash(int level)
    {
        // The parameter keys here and in the next three methods end with a colon, and any report
        // that reads them must use the same keys.
        Analytics.CustomEvent("InterstitialAd Bonus", new Dictionary<string, object>
        {
            { "Used on Level:", level },
        });
    }

    public static void DoubleCash(int level)
    {
        Analytics.CustomEvent("DoubleCash Used", new Dictionary<string, object>
        {
            { "Used on Level:", level },
        });
    }

    public static void TripleCash(int level)
    {
        Analytics.CustomEvent("TripleCash Used", new Dictionary<string, object>
        {
            { "Used on Level:", level },
        });
    }

    public static void WatchedSkippableAd(int level)
    {
        Analytics.CustomEvent("AdBreak SkippableAd", new Dictionary<string, object>
        {
            { "Level:", level },
        });
    }

    public static void VisualComic(int comicIndex, float completion)
    {
        Analytics.CustomEvent("WatchedComic", new Dictionary<string, object>
        {
            { "ComicIndex", comicIndex },
            { "Completion", completion }
        });
    }
}
