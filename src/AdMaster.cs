/*
 * Tracks a petrol counter that gameplay spends one unit at a time and that refills over real time
 * or all at once after a rewarded video; it also runs a pet-ad cooldown token, the shop panel and
 * other ad-reward callbacks. Petrol and the start of the current recovery interval are stored in
 * PlayerPrefs. InitPetrol runs shortly after Start and credits time passed while the game was
 * closed; Update then counts down each frame while calculateSteps is set. The pet-ad token follows
 * the same pattern with its own keys and countdown, started when the shop opens and stopped when
 * it closes. Pausing the app stops both countdowns, and resuming recomputes both from the saved
 * times.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;


public class AdMaster : MonoBehaviour {


	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static AdMaster instance;

	public static bool shopQue;		//if this bool is true on Start() of Master Manager - it will open the shopPanel.
	/// <summary>
	/// Read only by ShopAutoOpen while shopQue is set; each schedules a shop centering 0.2 s after
	/// opening and is then cleared.
	/// </summary>
	public static bool goToBird;
	public static bool goToCat;

	/// <summary>
	/// Length of one recovery interval, used both for the offline catch-up and for the per-frame
	/// countdown.
	/// </summary>
	public double MinutesToRecover = 30;
	public string CustomFullPetrolText = "Full";

	public Animator petrolPanel;
	public Animator HUDPanel;
	public UI2DSprite mrWhite;

	public UILabel timer;

	public Animator shopPanel;
	public Collider[] dragColliders;
	
	public UIButton HomeButton, ShopButton;
	
	
	[Header("PETROL_SYSTEM")]	
	public TweenPosition petrolHUD;
	
	public UILabel petrolUI, petrolUI2, petrolTimer;
	public GameObject petrolButton, GreenPetrolButton, lowFuelDisplay;
	public UI2DSprite YellowPetrolButton, jerry;
	public AnimatedAlpha jerryAlpha;
	
	/// <summary>
	/// Cleared each time the petrol panel opens and set by ReplenishPetrol; if it is still set when
	/// the panel deactivates, 300 cash is awarded.
	/// </summary>
	bool receivedPetrol;
	
	int petrol, maxPetrol;	// petrolCounter
	
	bool flashYellow;
	
	public Collider petrolCollider;
	
	
	public string RemainingTimeString
	{
		// A full tank shows CustomFullPetrolText when it is non-empty; otherwise the countdown is
		// formatted.
		get { if(HasMaxPetrol && !string.IsNullOrEmpty(CustomFullPetrolText))
				return CustomFullPetrolText;
			
			// Under an hour, 754.3 seconds formats as 00:12:34.3000000, and five characters from
			// index 3 keep 12:34.
			TimeSpan t = TimeSpan.FromSeconds(secondsToNextPetrol);
			// Above one hour the value is rounded, so 1.6 hours shows as >2 hr.
			if(t.TotalHours > 1) {
				int h = Mathf.RoundToInt((float)t.TotalHours);
				return string.Format(">{0} hr{1}", h, h > 1 ? "" : "");
			}
			
			return t.ToString().Substring(3,5);	// to get rid of hours on numUI so it fits
		}
	}
	
	public int petrolCount { get { return petrol; } }
	
	
	public bool HasMaxPetrol {
		// Uses >=, so a count above the maximum also reads as full.
		get { return petrol >= maxPetrol; }
	}
	
	
	
	/// <summary>
	/// Countdown to the next unit. It is set from the offline catch-up, reset to a full interval
	/// when a unit is earned or a full tank is first spent, and set to 0 when full.
	/// </summary>
	double secondsToNextPetrol;
	
	public double SecondsToNextPetrol { get { return secondsToNextPetrol; } }
	public double SecondsToFullPetrol {
		// With maxPetrol 5, petrol 2, 600 s left and 30 minutes per petrol: 600 + 2×1800 = 4200 s.
		get { return secondsToNextPetrol + (maxPetrol - petrol - 1) * (MinutesToRecover*60);
		}
	}
	
	
	
	/// <summary>
	/// Makes the resume branch recompute timers only after a real pause.
	/// </summary>
	bool applicationWasPaused;
	/// <summary>
	/// Gates the per-frame countdown until InitPetrolTimer has computed a starting value.
	/// </summary>
	bool calculateSteps;
	
	/// <summary>
	/// Start of the current recovery interval, saved as a Ticks string.
	/// </summary>
	DateTime recoveryStartTime;
	const string RECOVERY_TIME_SAVEKEY = "PetrolRecoveryStartTime";
	
	
	
	void Awake () {
		instance = this;
	
	}
	
	
	void Start () {
		if(shopQue){
			Invoke( "ShopAutoOpen",0.3f);
		}
		
		// Update does not tick petrol until this has run and set calculateSteps.
		Invoke("InitPetrol",0.05f);
	}
	

	void InitPetrol () {
	
		// If a key is missing, GetInt returns 0. With maxPetrol 0, HasMaxPetrol is true and no recovery
		// runs.
		petrol = PlayerPrefs.GetInt ("Petrol");
		maxPetrol = PlayerPrefs.GetInt ("MaxPetrol");
		
		petrolUI.text = petrol + "/" + maxPetrol;
		petrolUI2.text = petrol + "/" + maxPetrol;
		
		
		// With no saved start time the interval starts now, so a first run earns no offline
		// credit.
		if(PlayerPrefs.HasKey(RECOVERY_TIME_SAVEKEY))
			recoveryStartTime = new DateTime(long.Parse(PlayerPrefs.GetString(RECOVERY_TIME_SAVEKEY)));
		else recoveryStartTime = DateTime.Now;
		
		InitPetrolTimer();
	}
	
	
	/// <summary>
	/// Spends one unit and plays feedback at world position pos, returning true; with none left, it
	/// opens the petrol panel and returns false.
	/// </summary>
	public bool PetrolCheck	(Vector3 pos){	//Check for Gameplay use...
	
		if(petrol > 0){
		
			if(HasMaxPetrol) {	//Player is about to use up a petrol from a full tank
				// No interval runs while the tank is full, so spending from full restarts the
				// clock at now with a full countdown.
				recoveryStartTime = DateTime.Now;
			
				resetSecondsToNextPetrol();
			}

			// The decrement comes after the full-tank check, because HasMaxPetrol reads petrol.
			petrol -= 1;
		
			PouncePetrolHUD();
			savePlayerPrefs();
			
			
			petrolUI.text =""+petrol + "/" + maxPetrol;
			MenuSound.instance.UsePetrol();
			
			StartCoroutine(DisplayJerry(pos));
			StartCoroutine (FlashPetrolUI(Color.red));
			return true;
		}else 
			OpenPetrolPanel();
			return false;
	}

	void PouncePetrolHUD () {
		petrolHUD.ResetToBeginning();
		petrolHUD.enabled = true;
		petrolHUD.PlayForward();
	}



	/// <summary>
	/// Moves the sprite to pos and raises it 35 local units over about one second. Alpha stays 1
	/// for the first half, then fades: at t 0.75 it is 0.5.
	/// </summary>
	IEnumerator DisplayJerry (Vector3 pos) {
		jerry.transform.position = pos;
		
		jerryAlpha.alpha = 1;
		float t = 0;
		Vector3 originalPos = jerry.transform.localPosition;
		Vector3 dest = jerry.transform.localPosition;
		dest.y += 35;
		
		jerry.enabled = true;
		jerryAlpha.GetComponent<Animator>().SetTrigger("Pop");
		while(t < 1)
		{
			t += Time.deltaTime;

			jerry.transform.localPosition = Vector3.Lerp(originalPos, dest, t);
			if (t >= 0.5f) {
				jerryAlpha.alpha = 2-t*2;
			}
			yield return null;
		}
		
		jerryAlpha.alpha = 0;
	}
	
	
	/// <summary>
	/// With a full tank the refill button and low-fuel display are hidden; with a partial tank both
	/// are shown. With an empty tank the no-petrol sound and the yellow flash play, and the button
	/// states are left unchanged.
	/// </summary>
	public void OpenPetrolPanel () {
		petrolPanel.gameObject.SetActive(true);
		petrolPanel.SetTrigger ("Show");
		HUDPanel.SetTrigger("Hide");
		
		
		receivedPetrol = false;
		
		
		if(petrol > 0){
			
			if (petrol == maxPetrol) {
				lowFuelDisplay.SetActive (false);
				petrolButton.SetActive(false);
			} else {
				lowFuelDisplay.SetActive (true);
				petrolButton.SetActive(true);
			}
			
		} else if( petrol == 0) {
			MenuSound.instance.NoPetrol();
			// The flash loop runs until ClosePetrolPanel clears flashYellow.
			StartCoroutine ("FlashYellowPetrol");
		}
	}

	public void ClosePetrolPanel () {
		petrolPanel.SetTrigger ("Hide");
		HUDPanel.SetTrigger("Show");
		if (flashYellow)
			flashYellow = false;
		
		MenuSound.instance.MenuPop();
		// Deactivation and any cash reward wait 0.3 s after the Hide trigger is set.
		Invoke("Close_PetrolPanel",0.3f);
	}
	
	void Close_PetrolPanel () {
		petrolPanel.gameObject.SetActive (false);
		
		
		if(receivedPetrol){
		
			
			// The 300 reward is both recorded as the last amount earned and added to Cash;
			// phoenixOrigin is set before CheckCashEarnt is called.
			PlayerPrefs.SetInt("cashEarntLast",300);
			
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash")+300);
			
			ShopManager.phoenixOrigin = GreenPetrolButton.transform.position;
			ShopManager.instance.CheckCashEarnt();
			
		}
	}
	
	/// <summary>
	/// Plays sound 23 when SoundMaster.me exists and shows a video whose result goes to
	/// PetrolVideo; if no video is ready, the error panel is shown instead.
	/// </summary>
	public void WatchAdForPetrol () {
		if (AppAdvisory.Ads.AdsManager.instance.IsReadyRewardedVideo()) {
		
			if(SoundMaster.me)
				SoundMaster.me.PlaySound(23);
			AppAdvisory.Ads.AdsManager.instance.ShowRewardedVideo (PetrolVideo);
		}else{
			ErrorAds();
		}
	}
	
	void PetrolVideo (bool success) {
		
		if(success){
			StartCoroutine (ReplenishPetrol());
			
			Analytix.PetrolRefill();
			
			
		}

	}
	
	/// <summary>
	/// After a 0.5 s wait, t advances at twice frame time, so the count-up and the pitch sweep from
	/// 0.8 to 1.2 last about half a second.
	/// </summary>
	IEnumerator ReplenishPetrol () {
		receivedPetrol = true;
		
		yield return new WaitForSeconds (0.5f);
		
		// The saved value is full before the animation runs. petrol keeps its old value until the end
		// so the Lerp below has a start point.
		PlayerPrefs.SetInt ("Petrol", maxPetrol);
		
		int shownPetrol = petrol;
		
		float t = 0;
		while (t < 1) {
			
			t += Time.deltaTime * 2;
			
			MenuSound.instance.PetrolFill( Mathf.Lerp ( 0.8f, 1.2f, t));	//ASC values for pitch
			
			// With petrol 1, maxPetrol 5 and t 0.5, this shows 3/5.
			shownPetrol = (int) Mathf.Lerp (petrol, maxPetrol, t);
			petrolUI2.text = shownPetrol+"/"+maxPetrol;
			
			yield return null;
		}
		petrolUI2.color = Color.green;
		GreenPetrolButton.SetActive (true);
		petrolButton.SetActive (false);
		
			MenuSound.instance.PetrolFull();
			// Only here does the in-memory count reach the maximum, after the label animation has
			// used the old value.
			petrol = maxPetrol;
			petrolUI.text =petrol+"/"+maxPetrol;
		
		
	}
	
	/// <summary>
	/// Toggles the button every 0.4 s. flashYellow is checked only at the top of the loop, so a
	/// cycle in progress finishes first.
	/// </summary>
	IEnumerator FlashYellowPetrol () {
		flashYellow = true;
		
		while (  flashYellow)
		{
			YellowPetrolButton.enabled = true;
			yield return new WaitForSeconds(0.4f);
			
			YellowPetrolButton.enabled = false;
			yield return new WaitForSeconds(0.4f);
			
			
		}
	}
	
	
	/// <summary>
	/// Finds the Highlight child beside petrolUI and shows four 0.1 s flashes separated by 0.05 s
	/// gaps, about 0.55 s in total.
	/// </summary>
	IEnumerator FlashPetrolUI (Color flashColor)	{
		UI2DSprite spr = petrolUI.transform.parent.Find("Highlight").GetComponent<UI2DSprite>();
		spr.color = flashColor;
		
		GameObject highlight = spr.gameObject;
		highlight.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		highlight.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		highlight.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		highlight.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		highlight.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		highlight.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		highlight.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		highlight.SetActive(false);
	}
	
	
	/// <summary>
	/// Credits elapsed intervals, sets the countdown to the remainder and turns on per-frame
	/// ticking.
	/// </summary>
	void InitPetrolTimer () {
		secondsToNextPetrol = calculatePetrolRecovery().TotalSeconds;
		calculateSteps = true;
	}
	
	
	void Update () {
			
			
			if(calculateSteps) {
				stepRecoveryTime();
				petrolTimer.text = RemainingTimeString;
			}
		
		// The same countdown text goes to all three pet-ad labels.
		if(petAd_TimerTicking){
			PetAd_TimeTicker();
			
			string str = RemainingTimeString_Pet;
			petAdTimerUI[2].text = str;
			petAdTimerUI[1].text = str;
			petAdTimerUI[0].text = str;
		}
		
	}
	
	
	public void ToggleHUDButtons (bool value) {
		HomeButton.isEnabled = value;
		ShopButton.isEnabled = value;
	}
	
	
	void resetSecondsToNextPetrol () {
		secondsToNextPetrol = MinutesToRecover*60;
	}
	
	/// <summary>
	/// When the countdown passes zero, one unit is granted, and the countdown becomes 0 if the tank
	/// is now full or a full interval otherwise. GiveOnePetrol also resets recoveryStartTime to
	/// now, keeping the saved time in step with the countdown.
	/// </summary>
	void stepRecoveryTime () {
		if(!HasMaxPetrol){			//Add one petrol
			if(secondsToNextPetrol > 0)
				secondsToNextPetrol -= Time.deltaTime;
			else {
				GiveOnePetrol();
				if(HasMaxPetrol)	// Check quickly if player reached MaxPetrol
					setSecondsToNextPetrolToZero();
				else 
					resetSecondsToNextPetrol();
			}
		}
	}
	
	/// <summary>
	/// recoveryStartTime advances by whole intervals rather than jumping to now, so partial
	/// progress survives a restart. Labels are refreshed and state is saved, and a full tank
	/// returns zero.
	/// </summary>
	TimeSpan calculatePetrolRecovery () {
		DateTime currentTime = DateTime.Now;
		TimeSpan timePassed = currentTime - recoveryStartTime;
		double minutesPassed = timePassed.TotalMinutes;
		
		// Each whole interval adds one petrol and the remainder carries over. With 30 minutes per
		// petrol, 75 minutes elapsed, 2 of 5: petrol becomes 4 and 15 minutes are returned.
		while(!HasMaxPetrol && minutesPassed >= MinutesToRecover) {
			petrol++;
			
			minutesPassed -= MinutesToRecover;
			recoveryStartTime = recoveryStartTime.AddMinutes(MinutesToRecover);
		}
		
		petrolUI.text = petrol+"/"+maxPetrol;
		petrolUI2.text = petrol+"/"+maxPetrol;
		
		savePlayerPrefs();
		if(HasMaxPetrol) return TimeSpan.Zero;
		return TimeSpan.FromMinutes(MinutesToRecover - minutesPassed);
	}
	
	void setSecondsToNextPetrolToZero () {
		secondsToNextPetrol = 0;
	}
	
	public void GiveOnePetrol () {
		if( ! HasMaxPetrol) {
			petrol++;
			petrolUI.text =petrol+"/"+maxPetrol;
			petrolUI2.text = petrol+"/"+maxPetrol;
			
			if(SoundMaster.me)
				SoundMaster.me.PlaySound (11);
			
			StartCoroutine( FlashPetrolUI(Color.green));
			
			recoveryStartTime = DateTime.Now;
			savePlayerPrefs();
		}
	}
	
	/// <summary>
	/// Writes the count and the interval start. A failure in Save is logged, not thrown. maxPetrol
	/// is not written here.
	/// </summary>
	void savePlayerPrefs () {
		PlayerPrefs.SetInt("Petrol", petrol);
		PlayerPrefs.SetString( RECOVERY_TIME_SAVEKEY, recoveryStartTime.Ticks.ToString());
		try {
			PlayerPrefs.Save();
		}catch(Exception e) {
			Debug.LogError("Could not save LivesManager preferences: " + e.Message);
		}
	}
	
	
	
	
	/// <summary>
	/// A pause stops both countdowns; a resume recomputes both from the saved start times.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		if(pauseStatus)	{
			applicationWasPaused = true;
			calculateSteps = false;	petAd_TimerTicking = false;
		}
		else if(applicationWasPaused) {	
			applicationWasPaused = false;
			InitPetrolTimer();
			
			InitPetAdTimer();
		}
	}
	
	/// <summary>
	/// Grants GiftManager's capital reward only after a successful video; otherwise the error panel
	/// is shown.
	/// </summary>
	public void WatchAdForCapital () {
		
		if (AppAdvisory.Ads.AdsManager.instance.IsReadyRewardedVideo())
			AppAdvisory.Ads.AdsManager.instance.ShowRewardedVideo(CapitalADS);
		else{ print ("VIDEO IS NOT READY"); 
			ErrorAds();
		}
		
	}
	
	void CapitalADS (bool success) {
		
		if(success){
			
			GiftManager.instance.DoCapital();
		}
	}
	
	/// <summary>
	/// Same flow as WatchAdForCapital, with the two-times reward.
	/// </summary>
	public void WatchAdForTwoX () {
		
		if (AppAdvisory.Ads.AdsManager.instance.IsReadyRewardedVideo())
			AppAdvisory.Ads.AdsManager.instance.ShowRewardedVideo(TwoXADS);
		else
			ErrorAds();
	}
	
	void TwoXADS (bool success) {
		
		if(success){
			
			GiftManager.instance.DoTwoX();
		}
	}
	
	
	
	
	
	
	//*******Open Shop Panel*********//
	
	void ShopAutoOpen () {
		
		
		// Closes the level window before opening the shop. The queue flags are cleared after their
		// centering calls are scheduled.
		LevelManager.instance.CloseCurrentLevelWindow();
		
		OpenShopPanel();
		
		shopQue=false;
		if(goToBird){
	
			Invoke("CenterBird", 0.2f);
			goToBird =false;
		}
		
		if(goToCat){
			
			Invoke("CenterCat", 0.2f);
			goToCat =false;
		}
		
	}
	
	void CenterBird () {
		ShopManager.instance.CenterShopPanel(1);
	}
	void CenterCat () {
		ShopManager.instance.CenterShopPanel(2);
	}
	
	
	/// <summary>
	/// The activeSelf check makes repeat calls do nothing while the panel is active, including the
	/// 0.3 s before CloseShopPanel deactivates it.
	/// </summary>
	public void OpenShopPanel () {
	
		if(!shopPanel.gameObject.activeSelf){		//double locker for shop
	
		shopPanel.gameObject.SetActive(true);
		shopPanel.SetTrigger("Show");
		HUDPanel.SetTrigger("Hide");		//Hides petrol
		
		
		foreach ( Collider dragCollider in dragColliders ) {
			dragCollider.enabled = false;	//Disables shop item drag on ipad collider
		}
		
		petrolCollider.enabled = false;
		
		
		
		ToggleHUDButtons(false);
			
			// The pet-ad token is loaded and its countdown started only when the shop opens.
			InitPetAdTimer();
		}
		
	}
	
	
	public void ToggleColliders (bool on) {
		foreach ( Collider dragCollider in dragColliders ) {
			dragCollider.enabled = on;	//Disables shop item drag on ipad collider
		}
	}
	
	
	/// <summary>
	/// Drag colliders are not re-enabled here; ReEnableColliders or ToggleColliders(true) do that.
	/// </summary>
	public void CloseShopPanel () {
		shopPanel.SetTrigger("Hide");
		HUDPanel.SetTrigger ("Show");
		
		
		ToggleHUDButtons (true);
		petrolCollider.enabled = true;
		
			StopTicking();
		
		Invoke ("DeactivateShopPanel", 0.3f);
	}
	
	
	public void ReEnableColliders (){
		foreach ( Collider dragCollider in dragColliders ) {
			dragCollider.enabled = true;	//re-Enables shop item drag on ipad collider
		}
	}
	
	void DeactivateShopPanel () {
		shopPanel.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Stores now as a DateTime.ToBinary string under stampName, for TimeCheck to read back.
	/// </summary>
	public void TimeStamp (string stampName) {
		DateTime now = DateTime.Now;
		print("Activation date is " + now);
		long binaryDate = now.ToBinary();
		print ("LONG Binary date is "+binaryDate);
		PlayerPrefs.SetString(stampName, binaryDate.ToString());
	}
	
	/// <summary>
	/// Expects stampName to hold a value written by TimeStamp. The result uses the Hours component
	/// of the difference, so with durationHrs 2 a gap of 2 h 10 min gives true, and any gap of a
	/// day or more also gives true. remainingTime and timerLeft only feed the log.
	/// </summary>
	public bool TimeCheck (string stampName, double durationHrs){
		print("CHECKING TIME");
		
		DateTime currentDate = DateTime.Now;
		
		long binaryDate = Convert.ToInt64(PlayerPrefs.GetString(stampName));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		
		
		TimeSpan difference = currentDate.Subtract(oldDate);
		
		DateTime timeFuture = oldDate.AddHours(durationHrs);
		
		print("HOURS : "+difference.Hours + " and MINUTES : "+difference.Minutes);
		
		
		TimeSpan timerLeft = timeFuture.Subtract(currentDate);
		print("timeLeft HOURS : " +timerLeft.Hours+" and timeLeft MINUTES : " +timerLeft.Minutes);
		
		string remainingTime =  (durationHrs - difference.Hours)+"hr "+ (59-difference.Minutes).ToString("00")+"min";
		
		
		print("Checked the Time.. and the difference is - " + difference +" and remaining time is " + remainingTime);
		if (difference.Days > 0 || difference.Hours >= durationHrs)
		{
			return true;	//Hour has passed....
		}
		return false;
	}
	
	
	/// <summary>
	/// Reads the TripleTime stamp and returns true once at least five total minutes have passed.
	/// </summary>
	public bool TimeCheckForTriple () {
		
		int durMinutes = 5;
		
		DateTime currentDate = DateTime.Now;
		
		long binaryDate = Convert.ToInt64(PlayerPrefs.GetString("TripleTime"));
		DateTime oldDate = DateTime.FromBinary(binaryDate);
		
		
		TimeSpan difference = currentDate.Subtract(oldDate);
		
		DateTime timeFuture = oldDate.AddMinutes(durMinutes);
		
		print("Time on SUPER - " + difference);
		
		if (difference.Days > 0 || difference.TotalMinutes >= durMinutes)
		{
			return true;	//Hour has passed....
		}
		return false;
	}
	
	public void SetDog (){
		// petType chooses which pet GiveFreePet grants after the next successful pet video.
		petType = "dog";
	}
	public void SetBird (){
		petType = "bird";
	}
	public void SetCat (){
		petType = "cat";
	}
	
	

	///***PETROL Ad System***///
	
	public UIButton[] petAdButtons;
	public GameObject[] petAdCooldownObj;
	public UILabel[] petAdTimerUI;
	
	[Header("PetAd Stuff")]
	public double petCoolDownMinutes = 0.5f;
	const string petAdTimeKey	= "petAd_LastUsed";
	const string petTokenKey	= "petAdToken";
	
	/// <summary>
	/// Available pet ads, capped at maxPetAdToken; petAdReady is true once the count reaches that
	/// cap.
	/// </summary>
	int petAdToken;

	int maxPetAdToken = 1;
	
	string petType;
	
	public bool petAdReady {
		get {			return petAdToken >= maxPetAdToken;
		}
	}
	
	//**********Ad System Settings**********//
	
	double secondsToNextPetAd;
	
	/// <summary>
	/// A saved token above zero turns the cooldown off without any ticking. Otherwise the start
	/// time is loaded or set to now, elapsed time is credited, and the cooldown UI is set from the
	/// result.
	/// </summary>
	void InitPetAdTimer () {
		petAdToken = PlayerPrefs.GetInt(petTokenKey);
		
		if (petAdToken > 0)
		{
			CoolDownActive (false);
		}
		else
		{
			if(PlayerPrefs.HasKey( petAdTimeKey ))
				petRecoveryStartTime = new DateTime(long.Parse(PlayerPrefs.GetString(petAdTimeKey)));
			else
				petRecoveryStartTime = DateTime.Now;
			
			
			petAdToken = PlayerPrefs.GetInt(petTokenKey);
			
			
			secondsToNextPetAd = CalcPetAdRecovery().TotalSeconds;
			
			
			if(!petAdReady) {
			
				print ("pet ad is not ready because petToken is now " + petAdToken);
				
				CoolDownActive(true);
			}else{
				print ("pet ad is READY because petToken is now " + petAdToken);
				
				CoolDownActive(false);
			}
		}
	}
	
	public void StopTicking () {
		petAd_TimerTicking = false;
	}
	
	/// <summary>
	/// Drives the first three buttons and overlays: when true, the overlays show and the buttons
	/// are disabled. The countdown ticks only while this is true.
	/// </summary>
	void CoolDownActive ( bool value) {
		for (int i=0; i<3; i++)
		{
			petAdCooldownObj[i].SetActive(value);
			petAdButtons[i].isEnabled = !value;
		}
		
		petAd_TimerTicking = value;
	}
		
		/// <summary>
		/// Does nothing while no token is available.
		/// </summary>
		public void WatchPetAd () {
		
		if(petAdReady){
			
			if (AppAdvisory.Ads.AdsManager.instance.IsReadyRewardedVideo())
				AppAdvisory.Ads.AdsManager.instance.ShowRewardedVideo(PetAdVideo);
			else
				ErrorAds();
		}
	}
	
	/// <summary>
	/// The token is spent before the pet is granted.
	/// </summary>
	void PetAdVideo (bool success) {
		
		
		if(success){
			
			ConsumePetAd();
			GiveFreePet();
		}
	}
	
	
	/// <summary>
	/// Any other petType, including null, only logs and grants nothing.
	/// </summary>
	void GiveFreePet () {
		
		switch (petType)
		{
			case "dog":
				ShopManager.instance.VideoDog();
			break;
			
			case "bird":
				ShopManager.instance.VideoBird();
			break;
			
			case "cat":
				ShopManager.instance.VideoCat();
			break;
			
			default:
				print ("FAILED TO GIVE A FREE PET - petTyle not defined...");
			break;
		}
		
	}
	
	
	/// <summary>
	/// Restarts the cooldown at now. The recalculation that follows sees almost no elapsed time, so
	/// it returns nearly the full cooldown and saves the new state.
	/// </summary>
	void ConsumePetAd () {
		
		petRecoveryStartTime = DateTime.Now;
		ResetPetAdTimer();
		
		petAdToken--;
		
		
		secondsToNextPetAd = CalcPetAdRecovery().TotalSeconds;
		
		CoolDownActive(true);
		SavePetAdPrefs();
		
		
	}
	
	
	
	
	
	///***Cooling Down Counter***///
	
	
	public string RemainingTimeString_Pet
	{
		// Same formatting as RemainingTimeString, without a custom full-state text.
		get { TimeSpan t = TimeSpan.FromSeconds(secondsToNextPetAd);
			if(t.TotalHours > 1) {
				int h = Mathf.RoundToInt((float)t.TotalHours);
				return string.Format(">{0} hr{1}", h, h > 1 ? "" : "");
			}
			
			return t.ToString().Substring(3,5);	// to get rid of hours on numUI so it fits
		}
	}
		
	void ResetPetAdTimer () {
		secondsToNextPetAd = petCoolDownMinutes*60;
	}
	
	
	
	bool petAd_TimerTicking;
	/// <summary>
	/// When the countdown passes zero a token is granted. GiveOnePetAd already calls
	/// InitPetAdTimer, which with a positive token turns the cooldown off.
	/// </summary>
	void PetAd_TimeTicker () {
		
		if(!petAdReady){			//Add one token
			if(secondsToNextPetAd > 0)
				secondsToNextPetAd -= Time.deltaTime;
			else {
				GiveOnePetAd();
				if(petAdReady)
				{
					SetPetAdTimerToZero ();
					CoolDownActive (false);
				}
				else 
					ResetPetAdTimer();
			}
		}
	}
	
	
	
	
	///***Token Ticking***///
	
	
	
	DateTime petRecoveryStartTime;
	
	/// <summary>
	/// Unlike the petrol catch-up, the start time jumps to now on each credited interval. With 0
	/// tokens, a 0.5-minute cooldown and 0.2 minutes passed, it returns 0.3 minutes, which is 18 s.
	/// </summary>
	TimeSpan CalcPetAdRecovery () {
		DateTime currentTime = DateTime.Now;
		TimeSpan timePassed = currentTime - petRecoveryStartTime;
		double minutesPassed = timePassed.TotalMinutes;
		
		while (!petAdReady && minutesPassed >= petCoolDownMinutes)
		{
			petAdToken++;
			
			minutesPassed -= petCoolDownMinutes;
			petRecoveryStartTime = DateTime.Now;
		}
		
		SavePetAdPrefs();
		if	(petAdReady) return TimeSpan.Zero;
		else		 return TimeSpan.FromMinutes(petCoolDownMinutes - minutesPassed);
	}
	
	void SetPetAdTimerToZero () {
		secondsToNextPetAd = 0;
	}
	
	
	/// <summary>
	/// Saves the new token, re-initialises the timer from it, then restarts the start time at now
	/// and saves again.
	/// </summary>
	public void GiveOnePetAd () {
		if(!petAdReady)
		{
			petAdToken++;
			SavePetAdPrefs();
			InitPetAdTimer();
			
			petRecoveryStartTime = DateTime.Now;
			SavePetAdPrefs();
		}
	}
	
	
	/// <summary>
	/// Stores the token and the pet start time as Ticks; a failure in Save is logged, not thrown.
	/// </summary>
	void SavePetAdPrefs () {
		PlayerPrefs.SetInt(petTokenKey,	petAdToken);
		PlayerPrefs.SetString(petAdTimeKey, petRecoveryStartTime.Ticks.ToString());
		
		try {
			PlayerPrefs.Save();
		}catch(Exception e) {
			Debug.LogError("Could not save LivesManager preferences: " + e.Message);
		}
	}
	
	
	
	///error panels
	
	public Animator ErrorAdPanel;
	
	/// <summary>
	/// Stops playback, plays the error sound, then activates the panel and plays it again.
	/// </summary>
	public void ErrorAds () {
		
		ErrorAdPanel.StopPlayback();
		MenuSound.instance.BuyError();
		
		ErrorAdPanel.gameObject.SetActive(true);
		ErrorAdPanel.Play(0);
	}
	
	
	
	
	
}
