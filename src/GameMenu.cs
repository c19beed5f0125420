/*
 * Drives the in-level pause menu and the buttons on the win and lose panel: pausing, turbo speed,
 * sound toggles, replay, going back to level select and continuing. Levels run at a base time
 * scale of 1.2, which turbo doubles, and Menu and Replay drop turbo back to base speed before they
 * leave. A replay after a game over spends one unit of "Petrol" from PlayerPrefs, and the retry
 * button is greyed out once petrol is gone. Scene changes come about 0.55 to 0.6 seconds after
 * WinPanel's waveOut trigger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AppAdvisory.Ads;
using TMPro;

//Handles the pause menu for the level.
public class GameMenu : MonoBehaviour
{
	public static GameMenu instance;

	[Header("Menu Stuff")]
	public Animator leftMenu;
	public GameObject replay;
	public GameObject menu;
	public GameObject starHax;
	public Image pauseIcon;
	public Image pauseHighlight;
	public GameObject turboHighlight;
    public Button continueButton;
    public Button retry;
    public GameObject specialsPanel;
	/// <summary>
	/// Static, so it outlives scene loads; Menu sets it true and Start resets it to false.
	/// </summary>
	public static bool backPressed;
    public Color darkGray;
    public GameObject petrol;
    public Text petrolCount;

	bool pauseToggle;
	bool turbo;
    /// <summary>
    /// Base time scale for levels; turbo doubles it to 2.4.
    /// </summary>
    float normalTime = 1.2f;

	/// <summary>
	/// Set from the presence of the "Admin" key in PlayerPrefs; when it is true, Pause also shows
	/// and hides starHax.
	/// </summary>
	bool adminMode;

	public Toggle bgm;
	public Toggle sfx;

	public bool turboTutorial;

	CanvasGroup arrowGroup;

    public void Awake()
    {
		instance = this;
        
    }
    // Use this for initialization
    void Start ()
	{
		turbo = false;
		pauseToggle = false;
		backPressed = false;
		adminMode = PlayerPrefs.HasKey ("Admin") ? true : false;

        // Level 1 keeps whatever time scale is already set; every other level starts at 1.2.
        if (WinPanel.instance.level != 1)
            Time.timeScale = normalTime;

        PlayerPrefs.SetInt("cashEarntLast", 0);

        // With no petrol left, retry is disabled and greyed out from the start, and the petrol
        // panel is shown.
        if (PlayerPrefs.GetInt("Petrol") <= 0)
        {
            retry.interactable = false;
            retry.GetComponent<Image>().color = darkGray;
            petrol.SetActive(true);
        }
        petrolCount.text = "<color=red>" + PlayerPrefs.GetInt("Petrol") + "</color>" + "/" + PlayerPrefs.GetInt("MaxPetrol");
        SoundCheck();
    }

    public void SoundCheck()
    {
		bgm.isOn = SoundMaster.bgmOn;
		sfx.isOn = SoundMaster.sfxOn;
    }

	public void ToggleBGM ()
	{
		// Calls within the first second after level load are ignored, which covers the isOn values
		// that SoundCheck writes during Start.
		if (Time.timeSinceLevelLoad > 1) {
			SoundMaster.me.ToggleBGM ();
		}
	}

	public void ToggleSFX ()
	{
		if (Time.timeSinceLevelLoad > 1) {
			SoundMaster.me.ToggleSFX ();
			// After SFX is toggled, HP_Line_CS re-reads the sound state.
			HP_Line_CS.instance.SoundCheck ();
		}
	}


	void ButtonSound() {
        if (SoundMaster.me)
            SoundMaster.me.PlaySound(0);
	}

	public void Menu ()
	{
        ButtonSound();
		// WorldManager.PlayCitySound checks whether this is non-zero, and if so it skips its city
		// sound for the first second after level select loads.
		LevelManager.previousScene = WinPanel.instance.level;
		WinPanel.instance.anim.SetTrigger ("waveOut");

		if (turbo)
			CheckEndTurbo ();

		if (AdsManager.instance && PlayerPrefs.HasKey ("ShowAds"))
			AdsManager.instance.HideBanner ();

		if (SoundMaster.me)
			SoundMaster.me.BackToMenu ();

		// The scene loads 0.55 s after the waveOut trigger, while backPressed and
		// LevelButton.pressed change at once.
		Invoke ("LoadMenu", .55f);
		backPressed = true;
		LevelButton.pressed = false;
	}

	public void Replay ()
	{
        ButtonSound();
		if (turbo) {
			Time.timeScale = normalTime;
			if (SoundMaster.me)
				SoundMaster.me.StartCoroutine ("SpeedDown");
		}

		if (WinPanel.instance.gameOver) {
			if (SoundMaster.me)
				SoundMaster.me.SwitchTracks ();

			if (AdsManager.instance && PlayerPrefs.HasKey ("ShowAds"))
				AdsManager.instance.HideBanner ();
		}

		// The replay count and the total time spent before retrying build up in PlayerPrefs until
		// Continue resets both to zero.
		int amtReplayed = PlayerPrefs.GetInt ("PlayerReplayed");
		amtReplayed++;
		PlayerPrefs.SetInt ("PlayerReplayed", amtReplayed);

		float retryDuration = PlayerPrefs.GetFloat ("RetryDuration");
		retryDuration += Time.timeSinceLevelLoad;
		PlayerPrefs.SetFloat ("RetryDuration", retryDuration);
        // Retry is disabled right away, so a second tap during the 0.6 s delay cannot queue
        // another replay or spend more petrol.
        retry.interactable = false;
        retry.GetComponent<Image>().color = darkGray;
        if (WinPanel.instance.gameOver)
        {
            // Petrol is spent only after a game over; for example 3/8 becomes "2/8", with the 2
            // shown in red.
            int petrolLeft = PlayerPrefs.GetInt("Petrol");
            petrolLeft--;
            PlayerPrefs.SetInt("Petrol", petrolLeft);
            petrolCount.text = "<color=red>" + petrolLeft + "</color>" + "/" + PlayerPrefs.GetInt("MaxPetrol");
            this.petrol.SetActive(true);
        }
			
		Invoke ("DoReplay", .6f);

		WinPanel.instance.anim.SetTrigger ("waveOut");

		// When quickAd is set, a skippable video ad is logged and shown together with the replay.
		if (WinPanel.instance.quickAd) {
			Analytix.WatchedSkippableAd (WinPanel.instance.level);
			AdsManager.instance.ShowVideoAds ();
		}

	}

	void DoReplay ()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	public void Pause ()
	{
		// Pause leaves Time.timeScale alone; it swaps the icon and highlight, plays sound 26 and
		// opens or closes the left menu through its "activated" bool.
		if (!pauseToggle) {
			pauseIcon.enabled = false;
			pauseHighlight.enabled = true;
			if (adminMode)
				starHax.SetActive (true);

			if (SoundMaster.me)
				SoundMaster.me.PlaySound (26);
            
		} else {
			pauseIcon.enabled = true;
			pauseHighlight.enabled = false;
			if (adminMode)
				starHax.SetActive (false);

			if (SoundMaster.me)
				SoundMaster.me.PlaySound (26);
		}
		pauseToggle = !pauseToggle;
		leftMenu.SetBool ("activated", pauseToggle);
	}

	/// <summary>
	/// TurboSpeed flips the flag, so this turns turbo off only when it is on; calling TurboSpeed
	/// directly while turbo is off would turn it on instead.
	/// </summary>
	public void CheckEndTurbo ()
	{
		if (turbo) {
			TurboSpeed ();
		}
	}

    public void ShowLevel3Arrow()
    {
        StartCoroutine("_ShowLevel3Arrow");
    }
    /// <summary>
    /// Fades in the specials panel's "Arrow" child over about half a second, because alpha rises by
    /// 2 per second.
    /// </summary>
    IEnumerator _ShowLevel3Arrow()
    {
        arrowGroup = specialsPanel.transform.Find("Arrow").GetComponent<CanvasGroup>();
        arrowGroup.alpha = 0;
        arrowGroup.gameObject.SetActive(true);
        while (arrowGroup.alpha < 1)
        {
            arrowGroup.alpha += Time.deltaTime * 2;
            yield return null;
        }
    }


    /// <summary>
    /// arrowGroup must already have been set by _ShowLevel3Arrow; the arrow fades out over about
    /// 0.5 s and is then hidden.
    /// </summary>
    IEnumerator HideTutorialArrow() {

        arrowGroup.alpha = 1;
        while (arrowGroup.alpha > 0)
        {
            arrowGroup.alpha -= Time.deltaTime * 2;
            yield return null;
        }
        arrowGroup.gameObject.SetActive(false);
	}

    public void TurboSpeed()
    {
        // Ignored after a game over; the first press while turboTutorial is set hides the tutorial
        // arrow and shows "Tick".
        if (!WinPanel.instance.gameOver)
        {
			if (turboTutorial) {
				StartCoroutine ("HideTutorialArrow");
				specialsPanel.transform.Find ("Tick").gameObject.SetActive (true);
				turboTutorial = false;
			}
			if (!turbo) {
				// For example 1.2 becomes 2.4. SpeedUp and SpeedDown are started on SoundMaster,
				// so they run as that object's coroutines.
				Time.timeScale = normalTime * 2;
				turboHighlight.SetActive (true);
				if (SoundMaster.me)
					SoundMaster.me.StartCoroutine ("SpeedUp");
			} else {
				Time.timeScale = normalTime;
				turboHighlight.SetActive (false);
				if (SoundMaster.me)
					SoundMaster.me.StartCoroutine ("SpeedDown");
			}
			turbo = !turbo;
        }
    }

	void LoadMenu ()
	{
		SceneManager.LoadScene ("_LevelSelect");
	}

	/// <summary>
	/// Continue always follows value; retry follows it only while petrol remains, so at zero petrol
	/// it stays greyed out.
	/// </summary>
	public void ToggleWinButtons (bool value)
	{
		continueButton.interactable = value;
		continueButton.GetComponent<Image> ().color = value ? Color.white : Color.gray;
        if (PlayerPrefs.GetInt("Petrol") > 0)
        {
            retry.interactable = value;
            retry.GetComponent<Image>().color = value ? Color.white : Color.gray;
        }
	}

	public void QueShop ()
	{
		// QueShop and QueBusiness only raise a static flag and then run the normal Continue flow.
		AdMaster.shopQue = true;
		Continue ();
	}

	public void QueBusiness ()
	{
		LevelManager.queBusiness = true;
		Continue ();
	}

	public void Continue ()
	{
		
		if (AdsManager.instance && PlayerPrefs.HasKey ("ShowAds"))
			AdsManager.instance.HideBanner ();

		if (WinPanel.instance.quickAd) {
			Analytix.WatchedSkippableAd (WinPanel.instance.level);
			AdsManager.instance.ShowVideoAds ();
		}
		if (SoundMaster.me)
			SoundMaster.me.PlayCarEnter ();
		
		// Passes the level's final cash to the next scene through PlayerPrefs, clears the replay
		// statistics and saves explicitly.
		PlayerPrefs.SetInt("cashEarntLast", WinPanel.instance.finalCash);
        continueButton.interactable = false;

		PlayerPrefs.SetInt ("PlayerReplayed", 0);
		PlayerPrefs.SetFloat ("RetryDuration", 0);
		PlayerPrefs.Save ();
		StartCoroutine ("runFinish");
	}

	IEnumerator runFinish ()
	{
		// When WinPanel skips the bonus, its win animation is resumed first; GameEnd runs 0.55 s
		// after waveOut.
		if (WinPanel.instance.dontShowBonus)
        {
			WinPanel.instance.ResumeWinAnim ();
		}
		
		WinPanel.instance.anim.SetTrigger ("waveOut");

		if (SoundMaster.me)
			SoundMaster.me.PlaySound (19);
		
		yield return new WaitForSeconds (.55f);
		WinPanel.instance.GameEnd ();
	}

    /// <summary>
    /// Each star cheat sets SugarMaker.currentTank to 0, 1 or 2 and then forces WinPanel's ending.
    /// </summary>
    public void Cheat_1Star()
    {
        SugarMaker.instance.currentTank = 0;
        WinPanel.instance.PlayEnding();
    }

    public void Cheat_2Star()
    {
        SugarMaker.instance.currentTank = 1;
        WinPanel.instance.PlayEnding();
    }

    public void Cheat_3Star()
    {
        SugarMaker.instance.currentTank = 2;
        WinPanel.instance.PlayEnding();
    }

    public void Cheat_NextLevel()
    {
        // Loads the next scene in build order, so a scene must exist at that index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
