using UnityEngine;
using UnityEngine.UI;
using AppAdvisory.Ads;

//For users settings - not game progress.
public class GameSaveMananger : MonoBehaviour
{
	/// <summary>
	/// newGame sets defaults on first launch only, keepSave leaves data alone, and hax1 wipes data
	/// and loads a test save.
	/// </summary>
	public enum option
	{
		newGame,
		keepSave,
		hax1
	}

	public bool showAds;
	public option saveSettings;


    const string gameVersion = "v1.1.2";
    int maxPetrol = 8;

    void Start ()
    {
		GS_Social.GS_SocialManager.Instance.Authenticate ();
		HomeButton.HomeButtonPressed = true;
		if (saveSettings == option.newGame) {
			// NewPlayer marks a set-up save, so DeleteAll only runs on the first launch.
			if (!PlayerPrefs.HasKey ("NewPlayer")) {
				PlayerPrefs.DeleteAll ();
				PlayerPrefs.SetInt ("Cash", 0);
				PlayerPrefs.SetInt ("MaxPetrol", maxPetrol);
				PlayerPrefs.SetInt ("Petrol", maxPetrol);
				PlayerPrefs.SetInt ("NewPlayer", 1);
				PlayerPrefs.SetString ("gameVersion", gameVersion);
				PlayerPrefs.SetInt ("totalStars",0);

				PlayerPrefs.SetInt ("GiftFoodCount", 1);//amt of times player can open the food gift
				PlayerPrefs.SetInt ("GiftCoinCount", 1);//amt of times player can open the coin gift
				PlayerPrefs.SetInt ("GiftCapitalCount", 1);//how many times player can open the capital gift
				PlayerPrefs.SetInt ("GiftTwoXCount", 1); // how many times player can open the two X gift

				PlayerPrefs.SetInt ("petAdToken", 1); //How many times player can open the pet ad token.
				PlayerPrefs.SetInt ("dog_00", 1); //Labrador, the starting pet.
				PlayerPrefs.SetInt ("dogFood_00", 1); //Starting food.
				Analytix.NewPlayer ();

			}
			// Set to keepSave so the hax1 branch below is skipped.
			saveSettings = option.keepSave;
		}

		if (saveSettings == option.hax1) {
			PlayerPrefs.DeleteAll ();
			saveSettings = option.keepSave;

			// Each of levels 1 to 11 gets 1, 2 or 3 stars, since the upper bound of Random.Range
			// for ints is excluded.
			PlayerPrefs.SetInt ("level1", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level2", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level3", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level4", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level5", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level6", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level7", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level8", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level9", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level10", Random.Range (1, 4));
			PlayerPrefs.SetInt ("level11", Random.Range (1, 4));

			PlayerPrefs.SetInt ("levelsUnlocked", 12);

			PlayerPrefs.SetInt ("GiftFoodCount", 1);
			PlayerPrefs.SetInt ("GiftCoinCount", 1);
			PlayerPrefs.SetInt ("GiftCapitalCount", 1);
			PlayerPrefs.SetInt ("GiftTwoXCount", 1);
			PlayerPrefs.SetInt ("petAdToken", 1);
			PlayerPrefs.SetInt ("suburb2", 1);


			PlayerPrefs.SetInt ("suburb_start", 1);
			PlayerPrefs.SetInt ("Cash", 1000);
			PlayerPrefs.SetInt ("MaxPetrol", maxPetrol);
			PlayerPrefs.SetInt ("Petrol", maxPetrol);
			PlayerPrefs.SetInt ("dog_00", 1);
			PlayerPrefs.SetInt ("dogFood_00", 1);
		}

		// ShowAds is only ever set here, never cleared.
		if (showAds)
			PlayerPrefs.SetInt ("ShowAds", 1);


        

        // At least the first level is always unlocked, even when no save branch ran.
        if (!PlayerPrefs.HasKey ("levelsUnlocked"))
            PlayerPrefs.SetInt ("levelsUnlocked", 1);
        // Zero means the menu was not reached from a level, which PlayCitySound checks.
        LevelManager.previousScene = 0;
    }
}
