/*
 * Turns the win panel's ad buttons into ad views, and when a view ends it tells WinPanel to apply
 * the matching cash change. The half option plays a video interstitial and learns that it ended
 * through the AdsManager.OnVideoInterstitialClosed event. The double and triple options play
 * rewarded videos and get a success flag in a callback. Each option first checks that its kind of
 * ad is ready, and only then disables or hides the other buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using AppAdvisory.Ads;


public class Ads_Tracker : MonoBehaviour
{


    int maxInterstitial;
    public static Ads_Tracker instance;
    int currentCount;
    bool adIsNext;

    public Text adCount;

    public Image replayButton;
    public Image menuButton;

    public Image replayButton_win;
    public Image continueButton_win;

    public Sprite yellow_replay;
    public Sprite yellow_menu;
    public Sprite yellow_continue;
    public Color yellow;

    void Awake()
    {
        // If more than one Ads_Tracker is in the scene, instance points at whichever one woke
        // last.
        instance = this;


    }

    void Start()
    {

    }

    public void WatchAdForHalf()
    {
        if (SoundMaster.me)
            SoundMaster.me.PlaySound(23);

        if (Singleton<AdsManager>.instance.IsReadyVideoAds())

        {
            WinPanel.instance.button50.enabled = false;

            WinPanel.instance.button50.transform.Find("Flasher").GetComponent<Wingwing>().FlashConfirm();

            WinPanel.instance.button50.transform.Find("AllText").gameObject.SetActive(false);
            WinPanel.instance.button50.transform.Find("Loader").gameObject.SetActive(true);

            WinPanel.instance.button100.gameObject.SetActive(false);
            WinPanel.instance.tripleBadge.SetActive(false);

            // The handler unsubscribes itself on the first close, so HalfCash runs once for each
            // ad shown.
            AdsManager.OnVideoInterstitialClosed += OnVideoInterstitialClosed;
            Singleton<AdsManager>.instance.ShowVideoAds ();

        }
        else
        {
            print("Unable to run Ads");
        }


    }

    /// <summary>
    /// The event carries no result, so HalfCash runs however the viewer left the ad, including a
    /// skip.
    /// </summary>
    void OnVideoInterstitialClosed()
    {
        AdsManager.OnVideoInterstitialClosed -= OnVideoInterstitialClosed;
        WinPanel.instance.HalfCash();
    }

    public void WatchAdForDouble()
    {
        if (SoundMaster.me)
            SoundMaster.me.PlaySound(23);
        if (Singleton<AdsManager>.instance.IsReadyRewardedVideo())

        {
            WinPanel.instance.button100.enabled = false;

            WinPanel.instance.button100.transform.Find("Flasher").GetComponent<Wingwing>().FlashConfirm();


            WinPanel.instance.button50.enabled = false;
            WinPanel.instance.tripleBadge.SetActive(false);

            // Only a successful view reaches DoubleCash.
            Singleton<AdsManager>.instance.ShowRewardedVideo(VideoCheckerForDouble);
				
        }
        else
        {
            print("Unable to run Ads");
        }
    }

    void VideoCheckerForDouble(bool success)
    {
        if (success)
        {
            WinPanel.instance.DoubleCash();
        }
			
    }

    public void WatchAdForTriple()
    {
        print("Trying to Triple That Cash");
        if (SoundMaster.me)
            SoundMaster.me.PlaySound(23);
        if (Singleton<AdsManager>.instance.IsReadyRewardedVideo())

        {
            // The blocker covers the panel while the video plays, so no other button can be
            // pressed.
            WinPanel.instance.blocker.SetActive(true);

            Singleton<AdsManager>.instance.ShowRewardedVideo(VideoCheckerForTriple);
        }
        else
        {
            print("Unable to run Ads");
        }
    }

    void VideoCheckerForTriple(bool success)
    {
        print("TripleCash Success??? : " + success);
        if (success)
        {
            WinPanel.instance.TripleCash();
        }
        else
        {
            // A failed or skipped video uncovers the panel again.
            WinPanel.instance.blocker.SetActive(false);
        }
    }

}
