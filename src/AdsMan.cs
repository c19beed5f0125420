/*
 * Lets a Space key press show the Unity Ads placement named rewardedVideo and logs how the viewing
 * ended. Update checks the default placement first, and ShowRewardedAd then checks the named
 * placement again, so both must be ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsMan : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            //Display the advertisement:
            if (Advertisement.IsReady())
                ShowRewardedAd();
        }
    }

    private void PetAdVideo(bool success)
    {
        if (success)
            print("YAY VIDEO AD FOR PETS");
        else
            print("FAILED PET ADVIDEO");
    }

    public void ShowRewardedAd()
    {
        print("TRYING ADS!");
        // When this placement isn't ready, nothing is shown and no callback runs.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
