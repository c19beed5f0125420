/*
 * Runs the level-complete screen. PlayEnding stops the dispenser and calls SavingPlayerPrefs,
 * which turns the final tank level into zero to three stars, saves a higher star record, unlocks
 * the next level, pays for newly earned stars and picks at most one end-of-level badge. RunRate
 * then reveals the stars, shows that badge, counts the cash up and re-enables the win buttons. The
 * bonus coroutines raise finalCash and add only the increase to the saved "Cash" preference. State
 * passes between these steps through instance fields and PlayerPrefs, including per-badge cooldown
 * counters, and GameEnd finally leaves the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using AppAdvisory.Ads;
using GS_Social;


public class WinPanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts can reach the panel of the current scene; a later Awake
	/// replaces it.
	/// </summary>
	public static WinPanel instance;

	/// <summary>
	/// Parsed from the active scene name in Awake, used as the suffix of the saved star-record key
	/// and to build the next scene name in GameEnd.
	/// </summary>
	public int level;

	[HideInInspector]
	public int finalCash;

	[Header("Caches")]
	public GameObject[] stars;
	public Image[] lights;
	public Text[] reqText;
	public Animator anim;
	public bool gameOver;

	[Header("CASH Rewards")]
	public Text totalCash;
	public Text[] cashUI;

	[Header("ENDING BADGES")]
	public GameObject doubleBadge, tripleBadge, upgradeBadge, petsBadge, revenueBadge, foodBadge, capitalBadge, twoXBadge, adviceBadge, bonusBadge, reviewBadge, tooltipsBadge;
	[Header("BADGES TEXT")]
	public Text bonusGoldUI, adviceUI, reviewUI, tooltipUI, clientName;
	public Image clientIcon;
	public GameObject adBreak, twoXLightning, fingerTutBonus;

	private bool doubleTime, tripleTime, upgradeTime, petsTime, revenueTime, foodTime, capitalTime, twoXTime, adviceTime, bonusTime, reviewTime, tooltipsTime, quickAdTime;

	private int payRate;
	/// <summary>
	/// Pause in seconds between revealing consecutive stars in starEnabled.
	/// </summary>
	private float starDelay = 0.2f;

	private int[] cashReward;
	/// <summary>
	/// star[i] is true when star i was earned this run; it is allocated in Start and filled in
	/// SavingPlayerPrefs. The thresholds are nested, so the true entries always form a prefix:
	/// earning the third star implies the first two.
	/// </summary>
	private bool[] star;
	/// <summary>
	/// Stars earned this run, 0 to 3; it picks the review list and the win sound.
	/// </summary>
	private int earnedStars;

	/// <summary>
	/// Checked by _Bonus50, _HalfCash and _DoubleCash so those three pay out only once between
	/// them; reset in Start.
	/// </summary>
	private bool bonusUsed;

	[HideInInspector]
	public bool dontShowBonus;
	/// <summary>
	/// dontGetStar[i] marks a star earned now that an earlier run already earned, so it shows "Paid
	/// Before" and is not paid again.
	/// </summary>
	private bool[] dontGetStar;
	private bool newRecord;
	/// <summary>
	/// Star record read before this run's result is saved; 0 means no star was recorded for the
	/// level.
	/// </summary>
	private int oldStarRecord;

	/// <summary>
	/// Value a badge counter is reset to when its badge is chosen. CoolDownUpdate lowers every
	/// counter by one per reveal, and a badge is eligible again once its counter is at or below
	/// zero.
	/// </summary>
	private int badgeCoolDown = 4;

	[Header("Bonuses")]
	public Button button50;
	public Button button100;
	public Image frame50, frame100;
	public Text amount50, amount100;

	/// <summary>
	/// Set by _Bonus50 on its first run so a second Run50 pays nothing.
	/// </summary>
	private bool running50;

	public Text bonusUI;
	public GameObject bonusBox;
	public GameObject[] bonusCoins;

	public GameObject blocker, giftBox, coinBox;

	public GameObject[] microCoins;

	/// <summary>
	/// One entry is picked at random for the advice badge.
	/// </summary>
	private string[] advice = new string[]{"Remember, it's not about how much savings you have, but how much cashflow you are regularly getting!",
		"For things to change, you have to change. For things to get better, you have to get better!",
		"It pays to be a winner. By losing, you often have to do things all over again.",
		"Dont wish it was easier, wish you were better!",
		"Work ON your business, don't be working IN your business! Focus on getting more clients!",
		"Work hard till you no longer have to introduce yourself anymore. Work to be renowned.",
		"Underpromise, but over deliver. Always deliver more than people expected!",
		"Surround yourself with successful people, and you too will become successful!",
	    "Today is hard, tomorrow will be worse... But the day after tomorrow will be sunshine. Dont give up!",
		"Perseverance is key. If at first you dont succeed, keep failing until you do!",
		"Focus on marketing and get more clients! Cashflow is the lifeline of all business!",
		"Complaining, negativity, gossiping, pessimism, aggression, jealousy. Don't be a person of negative energy!",
		"Its not how hard you hit, but how hard you can get hit and keep moving forward. That's how winning is done!",
		"Its not what you know, but who you know! Make sure you're well connected with people!",
		"Why should people choose your service over your competitors? What is your Unique Selling Proposition?!",
		"Business is competitive! Don't compete if you don't have a competitive advantage! What is your advantage?!",
		"Give value to your customers. Treat your customers well, and they will make you wealthy.",
		"Always be learning! If you haven't read a book in the last month, you are already falling behind!",
		"Don't just focus on being great. Focus on being world class."};

	/// <summary>
	/// One-star reviews; DynamicBadge walks this list in order using the index saved under
	/// review1_index.
	/// </summary>
	private string[] review1 = new string[]{"Aphelia's Pet Care was low standard in my opinion. Probably wont be using their service ever again!",
		"My little guy is a mess!  All covered in pet food!  Does APC even know what hygiene is?",
		"They had one job. Feed my pets, and not waste food. How hard could that have been?!",
		"Im really disappointed by the job they did. They better give me my refund or I'm gonna sue them.",
		"What's with the pet food all over my porch?  That's the last time I'm using this service!",
		"I believe in sustainability and there's nothing sustainable about wasting food, even if it's for animals!",
		"I don't mind a few crumbs but this is ridiculous!  I'm going to make sure Aphelia's Pet Care will pay the cleaning bill.",
		"Was she feeding a whale???  Who the hell uses up so much food to feed small animals?!",
		"I just want to warn everyone to NOT take your pet to APC. Ive never seen such poor quality service!",
		"These guys needs to be put out of business, because they are just unprofessional and amateur.",
		"Rates were expensive, food spilt all over the place and my pet was probably dirty than before! APC is a joke.",
		"The pet sitter's name was Aphelia, and she must've been a trainee or something. We expected a professional!",
		"Not sure why my friend referred me to APC, but im quite disappointed with the service to be honest.",
		"Aphelia has a pretty face and all, but she first needs to learn how to do her job properly.",
		"Awful service... there's really nothing good to say. Not coming back again!"};

	/// <summary>
	/// Two-star reviews, walked in order through review2_index; also the random source when no star
	/// was earned.
	/// </summary>
	private string[] review2 = new string[]{"Service was mostly fine...  except they could've saved a little more food.",
		"Happy with the service they gave. Although I'd wished it was abit cheaper in price.",
		"My pet was happy and well fed. But there were bits and pieces of food stuck in the fur!",
		"Thanks to Aphelia's Pet Care, I have one less thing to worry about every day!",
		"Aphelia's Pet Care provides a decent service! Rates are quite affordable too.",
		"Service was average. What annoyed me was bits and pieces of food lying around the place though!",
		"Aphelia was the name of the pet sitter.  She was friendly and all, but she still needs more experience!",
		"I hate to sound picky... but it would be nice to have less pet food lying around.",
		"My pet cannot stop smiling since Aphelia came by today!  I, on the otherhand, am not smiling about the wasted food.",
		"I would give a 3 star rating, however I've seen other pet services do better."};

	/// <summary>
	/// Three-star reviews, walked in order through review3_index.
	/// </summary>
	private string[] review3 = new string[]{"Everytime I come to pickup my pet, he looks so happy and excited! Thank you guys so much for taking such good care of him!",
		"APC staff was not only super friendly, but really professional and highly experienced in caring for animals! Highly recommend!",
		"I've tried many pet care services, but Aphelia's Pet Care easily has my vote for being probably the best in the industry!",
		"Thank you guys so much for taking such good care of my little guy!  We will definitely use you again in the future.",
		"Extremely professional service in caring for my babies! Highly recommend!",
		"Easily the best pet care service on the market!!!  I've recommended them to all of my pet-lovin' friends ;)",
		"Aphelia's Pet Care went above and beyond in caring for my pet.  I even tried some of their pet food and it's delicious!",
		"Every time I come home to my pet, he is clean, well-fed and happy!  Thanks for everything, APC!",
		"It was only intended as a one-off booking... Now I've booked Aphelia's Pet Care indefinitely!  Thanks so much, Aphelia!!!",
		"Excellent service!  I will not hesitate to call on Aphelia's Pet Care in the future.",
		"I don't know what APC has been feeding my pet, but she never eats any of the meals I give her anymore!"};

	public bool quickAd { get { return quickAdTime; } }

	void Awake()
	{
		instance = this;
		// Scene names are expected to be two characters followed by the number, e.g. "Lv12" gives
		// 12; any other text after the second character makes int.Parse throw.
		level = int.Parse(SceneManager.GetActiveScene().name.Substring(2));
	}

	void Start()
	{
		anim.SetTrigger("waveIn");
		bonusUsed = gameOver = quickAdTime = false;
		HP_Line_CS.instance.ColorSet(level);
		transform.Find("Level_Clear/BlueStars").position = Vector3.zero;
		// Resets finalCash and loads payRate, which SavingPlayerPrefs later pays per new star; it
		// has to run before PlayEnding.
		InitCash();

		star = new bool[3];

		// A missing key reads as 0, so a fresh save takes the first branch.
		int levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked");

		// Block Ads access at start...
		if (levelsUnlocked < 5)
		{
			// With fewer than 5 levels unlocked the blocker covers the bonus offers, and
			// dontShowBonus lets the win animation be paused.
			blocker.SetActive(true);
			dontShowBonus = true;
		}
		else if (levelsUnlocked < 13)
		{
			// From 5 to 12 unlocked levels only the half offer is available.
			button100.gameObject.SetActive(false);

			if (!PlayerPrefs.HasKey("TriedInterstitial"))
			{
				// The finger hint stays until a half bonus is first used; _Bonus50 and _HalfCash
				// write TriedInterstitial.
				fingerTutBonus.SetActive(true);
			}
		}

		print("Final Cash on Start is " + finalCash);

		Analytix.LevelStarted(level);

		if (level == 100)
		{
			PlayerPrefs.SetInt("level100", 0);
		}

		// Checked last, so a missing video ad suppresses the offer whatever the unlock count.
		if (!AdsManager.instance.IsReadyVideoAds())
		{
			dontShowBonus = true;
		}
	}

	void InitCash()
	{
		// Must start at 0 because SavingPlayerPrefs adds to it.
		finalCash = 0;
		payRate = PlayerPrefs.GetInt("PayRate");
		// Each star slot shows the pay it would earn; starEnabled replaces the text with "Paid
		// Before" for stars already paid.
		cashUI[0].text = "+" + payRate;
		cashUI[1].text = "+" + payRate;
		cashUI[2].text =  "+" + payRate;
	}

	public void StopSugar()
	{
		// Only a sped-up game is brought back to normal speed; values at or below 1 are left as
		// they are.
		if (Time.timeScale > 1)
		{
			Time.timeScale = 1;
		}

		SugarMaker.instance.StopDispense();
		SugarMaker.instance.gameObject.GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Entry point for the end of a level. SavingPlayerPrefs must run here before anything reads
	/// star, dontGetStar, newRecord or the badge flags, since RunRate relies on all of them.
	/// </summary>
	public void PlayEnding()
	{
		transform.Find("Level_Clear").gameObject.SetActive(true);
		anim.SetTrigger("win");
		StopSugar();

		// By the time this returns, the record is saved, the base cash is added and the badge is
		// picked.
		int starCount = SavingPlayerPrefs();

		HP_Line_CS.instance.GameOver();
		gameObject.GetComponent<GameMenu>().CheckEndTurbo();
		gameOver = true;

		if (SoundMaster.me)
		{
			SoundMaster.me.PlayWin(starCount);
		}

		// The banner is shown only when the ShowAds preference is exactly 1.
		if (AdsManager.instance && PlayerPrefs.GetInt("ShowAds") == 1)
		{
			AdsManager.instance.ShowBanner();
		}

	}

	/// <summary>
	/// Started by name, so StopCoroutine("starEnabled") can stop it. Call it only after PlayEnding,
	/// because dontGetStar is allocated in SavingPlayerPrefs.
	/// </summary>
	public void RunRate()
	{
		StartCoroutine("starEnabled");
	}

	/// <summary>
	/// Reveals earned stars one after another 0.2 s apart, each with its own sound, then shows the
	/// badge, counts the cash up and re-enables the win buttons. Because earned stars form a
	/// prefix, a skipped star means every later star is skipped too.
	/// </summary>
	IEnumerator starEnabled()
	{
		if (star[0])
		{
			stars[0].SetActive(true);

			if (dontGetStar[0])
			{
				cashUI[0].text = "Paid Before";
				stars[0].transform.Find("Cash").GetComponent<Image>().color = Color.gray;
			}

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(16);
			}

			yield return new WaitForSeconds(starDelay);
		}

		if (star[1])
		{
			stars[1].SetActive(true);

			if (dontGetStar[1])
			{
				cashUI[1].text = "Paid Before";
				stars[1].transform.Find("Cash").GetComponent<Image>().color = Color.gray;
			}

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(17);
			}

			yield return new WaitForSeconds(starDelay);
		}

		if (star[2])
		{
			stars[2].SetActive(true);
			if (dontGetStar[2])
			{
				cashUI[2].text = "Paid Before";
				stars[2].transform.Find("Cash").GetComponent<Image>().color = Color.gray;
			}

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(18);
			}
		}

		// DynamicBadge also runs CoolDownUpdate, so badge counters drop once per reveal.
		DynamicBadge();

		yield return null;

		// Animate Totalled Up Cash...
		if (newRecord)
		{
			// Only a new record pays cash, so the count-up runs only then. t grows by 4 per
			// second, so counting from 0 to finalCash takes about a quarter second.
			float t = 0;
			totalCash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
			totalCash.color = Color.yellow;
			bool switcher = false;

			while (t < 1)
			{
				t += Time.deltaTime * 4;
				totalCash.text = "$" + (int)Mathf.Lerp(0, finalCash, t);

				// switcher flips every frame, so the tick sound plays on every second frame.
				if (switcher)
				{
					if (SoundMaster.me)
					{
						SoundMaster.me.PlaySound(37, 0.4f);
					}
				}

				switcher = !switcher;

				yield return null;
			}

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(38, 0.4f);
			}

			// If user unlocked TwoX Badge...
			if (PlayerPrefs.GetInt("TwoXActive") == 1)
			{
				// The 2x boost doubles the whole payout, e.g. finalCash 100 becomes 200;
				// CalculateBonus refreshes the offer labels at once so the half and double offers
				// use the doubled amount.
				yield return new WaitForSeconds(0.2f);
				twoXLightning.SetActive(true);
				if (SoundMaster.me)
				{
					SoundMaster.me.PlaySound(33);
				}
				t = 0;
				totalCash.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				totalCash.color = Color.green;
				int oldCash = finalCash;
				finalCash = finalCash * 2;
				CalculateBonus();

				while (t < 1)
				{
					t += Time.deltaTime * 4;
					totalCash.text = "$" + (int)Mathf.Lerp(oldCash, finalCash, t);

					if (switcher)
					{
						if (SoundMaster.me)
						{
							SoundMaster.me.PlaySound(37, 0.4f);
						}
					}

					switcher = !switcher;

					yield return null;
				}

				print("After Twox, final cash is " + finalCash);

				// SavingPlayerPrefs already saved the original amount, so only the increase is
				// added: 200 - 100 = 100.
				int extraCash = finalCash - oldCash;
				PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + extraCash);
			}
		}

		// Every path reaches this wait, so the win buttons come back even after DynamicEnding
		// turned them off for the triple or upgrade badge.
		yield return new WaitForSeconds(0.8f);

		// Allow buttons...
		GameMenu.instance.ToggleWinButtons(true);
	}

	/// <summary>
	/// Shows the badge flagged by DynamicEnding and fills in its text. DynamicEnding raises at most
	/// one of the flags it resets, returning right after.
	/// </summary>
	void DynamicBadge()
	{
		if (doubleTime)
		{
			doubleBadge.SetActive(true);
		}
		if (tripleTime)
		{
			tripleBadge.SetActive(true);
		}
		if (upgradeTime)
		{
			upgradeBadge.SetActive(true);
		}
		if (petsTime)
		{
			petsBadge.SetActive(true);
		}
		if (revenueTime)
		{
			revenueBadge.SetActive(true);
		}
		if (foodTime)
		{
			foodBadge.SetActive(true);
		}
		if (capitalTime)
		{
			capitalBadge.SetActive(true);
		}
		if (twoXTime)
		{
			twoXBadge.SetActive(true);
		}
		if (adviceTime)
		{
			// The integer Random.Range excludes the upper bound, so every index of advice can be
			// drawn and none is out of range.
			adviceUI.text = advice[UnityEngine.Random.Range(0, advice.Length)];

			adviceBadge.SetActive(true);
		}
		if (bonusTime)
		{
			bonusBadge.SetActive(true);
		}
		if (reviewTime)
		{
			// Each star count keeps its own saved position, so reviews for one rating appear in
			// order and wrap; review1 has 15 entries, so after index 14 is shown the saved index
			// returns to 0.
			int count = 0;
			switch (earnedStars)
			{
			case 1:
				// A missing key reads as 0, so the first review shown is the first entry.
				count = PlayerPrefs.GetInt("review1_index");
				reviewUI.text = review1[count];
				count++;
				if (count >= review1.Length)
				{
					count = 0;
				}
				PlayerPrefs.SetInt("review1_index", count);
				break;

			case 2:
				count = PlayerPrefs.GetInt("review2_index");
				reviewUI.text = review2[count];
				count++;
				if (count >= review2.Length)
				{
					count = 0;
				}
				PlayerPrefs.SetInt("review2_index", count);
				break;

			case 3:
				count = PlayerPrefs.GetInt("review3_index");
				reviewUI.text = review3[count];
				count++;
				if (count >= review3.Length)
				{
					count = 0;
				}
				PlayerPrefs.SetInt("review3_index", count);
				break;

			default:
				// Reached with 0 earned stars; a random two-star review is shown and no index is
				// saved.
				reviewUI.text = review2[UnityEngine.Random.Range(0, review2.Length)];
				break;
			}

			// The integer Range(0, 2) returns 0 or 1, giving an even chance of a male or a female
			// name.
			bool male = UnityEngine.Random.Range(0, 2) == 1 ? true : false;

			clientName.text = male ? ShopManager.instance.GetMaleName() : ShopManager.instance.GetFemaleName();

			// The avatar name comes from ShopManager and is loaded from Resources/Avatars; if no
			// sprite matches, Resources.Load returns null.
			string iconName = ShopManager.instance.SpecialAvatarCheck(male, clientName.text);

			clientIcon.sprite = Resources.Load<Sprite>("Avatars/" + iconName);

			reviewBadge.SetActive(true);

			// Saves the advanced review index right away.
			PlayerPrefs.Save();
		}
		if (tooltipsTime)
		{
			tooltipUI.text = TrevorCalculations();
			tooltipsBadge.SetActive(true);
		}

		// Runs on every reveal, whether or not a badge was shown.
		CoolDownUpdate();
	}

	/// <summary>
	/// Thresholds on currentTank: at least -1 earns one star, at least 1 earns two, at least 2
	/// earns three; e.g. a tank of 1 earns two stars and a tank of -2 earns none. Returns
	/// earnedStars for the win sound.
	/// </summary>
	public int SavingPlayerPrefs()
	{
		newRecord = false;

		// Save records only if it higher than previous record.
		if (SugarMaker.instance.currentTank >= -1)
		{
			star[0] = true;
			lights[0].color = Color.green;
			earnedStars++;
		}
		if (SugarMaker.instance.currentTank >= 1)
		{
			star[1] = true;
			lights[1].color = Color.green;
			earnedStars++;
		}
		if (SugarMaker.instance.currentTank >= 2)
		{
			star[2] = true;
			lights[2].color = Color.green;
			earnedStars++;
		}

		// A missing key reads as 0, meaning no star recorded before.
		oldStarRecord = PlayerPrefs.GetInt("level" + level.ToString());

		if (earnedStars > 0)
		{
			// A record is set only by earning more stars than before; equal or fewer leaves
			// newRecord false, so nothing is paid.
			if (earnedStars > oldStarRecord)
			{
				PlayerPrefs.SetInt("level" + level.ToString(), earnedStars);
				newRecord = true;
			}

			// Unlock Level if its not unlocked
			if (level >= PlayerPrefs.GetInt("levelsUnlocked"))
			{
				// Only clearing the highest level reached unlocks another, e.g. levelsUnlocked 5
				// and level 5 gives 6; replaying an older level changes nothing.
				PlayerPrefs.SetInt("levelsUnlocked", level + 1);
			}

			// Complimentary achievement if you just beat Lv 2
			if (level == 2 && PlayerPrefs.GetInt("levelsUnlocked") == 3)
			{
				GS_SocialManager.Instance.UnlockAchievement("Level2Compliment", 100d);
			}
		}

		dontGetStar = new bool[3];

		// A star counts as already paid when the old record reached it; e.g. an old record of 1
		// with three stars now marks only star 0.
		if (star[0] && oldStarRecord >= 1)
		{
			dontGetStar[0] = true;
		}
		if (star[1] && oldStarRecord >= 2)
		{
			dontGetStar[1] = true;
		}
		if (star[2] && oldStarRecord >= 3)
		{
			dontGetStar[2] = true;
		}

		// Money Allocation only on a new star record...
		if (newRecord)
		{
			// Earned stars are a prefix, so looping up to earnedStars visits exactly them. E.g.
			// payRate 50, old record 1, three stars now: stars 1 and 2 pay, giving finalCash 100.
			for (int i = 0; i < earnedStars; i++)
			{
				if (!dontGetStar[i])
				{
					finalCash += payRate;
				}
			}

			if (finalCash != 0)
			{
				PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + finalCash);
			}
		}
		else // no money given since no new record
		{
			// no double money since no cash was given
			dontShowBonus = true;
			blocker.SetActive(true);
		}

		// The offer labels are built from finalCash here and again wherever it changes later (the
		// 2x boost and the tips).
		CalculateBonus();
		// Dynamic badge stuff...
		DynamicEnding();

		PlayerPrefs.Save();

		// The reported play time is the time since load plus the saved RetryDuration.
		Analytix.LevelComplete(level, earnedStars, PlayerPrefs.GetInt("PlayerReplayed"), Time.timeSinceLevelLoad + PlayerPrefs.GetFloat("RetryDuration"));

		return earnedStars;
	}

	/// <summary>
	/// Picks at most one end-of-level badge and starts its cooldown; nothing is chosen below 7
	/// unlocked levels. Checks run in priority order and the first match returns: triple cash; then
	/// the food, revenue, capital and 2x gifts, shop upgrade and pets, which are skipped on levels
	/// in levelIgnore; then advice, bonus, review and tooltips.
	/// </summary>
	void DynamicEnding()
	{
		tripleTime = upgradeTime = petsTime = revenueTime = foodTime = capitalTime = twoXTime = adviceTime = bonusTime = reviewTime = tooltipsTime = quickAdTime = false;

		int levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked");

		if (levelsUnlocked >= 7)
		{
			// Show Triple Cash: need an ad available + user must have more than 1 FuelTank + must be first playthough + any 2 stars or more
			if (PlayerPrefs.GetInt("badge_Triple") <= 0 && AdsManager.instance.IsReadyRewardedVideo() && levelsUnlocked >= 14 && PlayerPrefs.GetInt("Petrol") > 1 && oldStarRecord == 0 && earnedStars >= 2)
			{
				tripleTime = true;
				// Triple uses a cooldown of 5 rather than badgeCoolDown, and the win buttons stay
				// off until starEnabled turns them back on.
				PlayerPrefs.SetInt("badge_Triple", 5);
				GameMenu.instance.ToggleWinButtons(false);
				return;
			}

			// This is the core statement to host all other ACTION badges //
			int[] levelIgnore = new int[]{6, 12, 14, 18, 24, 27, 30, 36, 42, 48, 54, 60, 66, 72};
			bool allowed = true;
			foreach (int lvl in levelIgnore)
			{
				if (instance.level == lvl)
				{
					allowed = false;
				}
			}

			// Replayable Badges
			if (allowed)
			{
				int shopLevel = PlayerPrefs.GetInt("shopLevel");
				// food badge = unlocked, not run before + not override
				if (shopLevel >= 1 && PlayerPrefs.GetInt("badge_food") <= 0 && GiftManager.instance.food.CalculateTime(false) == System.TimeSpan.Zero)
				{
					// Gift badges use a cooldown of 3 and are offered only when the gift's
					// CalculateTime(false) returns TimeSpan.Zero.
					PlayerPrefs.SetInt("badge_food", 3);
					foodTime = true;
					return;
				}

				// revenue badge
				if (shopLevel >= 2 && PlayerPrefs.GetInt("badge_revenue") <= 0 && GiftManager.instance.revenue.CalculateTime(false) == System.TimeSpan.Zero)
				{
					PlayerPrefs.SetInt("badge_revenue", 3);
					revenueTime = true;
					return;
				}

				// capital badge
				if (shopLevel >= 4 && PlayerPrefs.GetInt("badge_capital") <= 0 && GiftManager.instance.capital.CalculateTime(false) == System.TimeSpan.Zero)
				{
					PlayerPrefs.SetInt("badge_capital", 3);
					capitalTime = true;
					return;
				}

				// twoX
				if (shopLevel >= 7 && PlayerPrefs.GetInt("badge_twoX") <= 0 && GiftManager.instance.twoX.CalculateTime(false) == System.TimeSpan.Zero)
				{
					PlayerPrefs.SetInt("badge_twoX", 3);
					twoXTime = true;
					return;
				}

				// Check if Shop is upgradable, make sure not unlocked the ionic soda.
				if (levelsUnlocked >= 12 && PlayerPrefs.GetInt("badge_upgrade") <= 0 && shopLevel < 12)
				{
					// Compares saved cash with the cost of the next shop level; e.g. shopLevel 3
					// reads shopData[4].cost.
					if (PlayerPrefs.GetInt("Cash") >= ShopManager.instance.shopData[ShopManager.instance.shopLevel + 1].cost)
					{
						if (allowed)
						{
							print("Apparently im eligible to upgrade shop!!");
							upgradeTime = true;
							PlayerPrefs.SetInt("badge_upgrade", badgeCoolDown);
							GameMenu.instance.ToggleWinButtons(false);
							return;
						}
						else
						{
							print("Not Eligible for shop due to current level");
						}
					}
					else
					{
						print("Eligible for shop / but chateuro Money");
					}
				}

				// Get Pets
				if (PlayerPrefs.GetInt("badge_pets") <= 0 && levelsUnlocked >= 5 && allowed && level != 13 && level != 25 && level != 26)
				{
					// The dog is always a candidate, the bird from 13 unlocked levels and the cat
					// from 25. Strict less-than keeps the earlier pet on a tie, so equal costs
					// prefer dog, then bird.
					int dCost = ShopManager.instance.getPetCost("dog");
					int bCost = ShopManager.instance.getPetCost("bird");
					int cCost = ShopManager.instance.getPetCost("cat");

					int which = 0;
					int cheapestCost = dCost;

					if (levelsUnlocked >= 13 && bCost < cheapestCost)
					{
						cheapestCost = bCost;
						which = 1;
					}
					if (levelsUnlocked >= 25 && cCost < cheapestCost)
					{
						cheapestCost = cCost;
						which = 2;
					}
						
					// AdMaster is told which pet to open from this pick alone, even when the player
					// cannot afford it and no badge is shown.
					AdMaster.goToBird = which == 1;
					AdMaster.goToCat = which == 2;

					print("THE CHEAPEST PET IS PET TYPE : " + which + " (0 is dog // 1 is bird // 2 is cat)");

					// The pets badge and its cooldown are set only when cash covers the cheapest
					// pet; otherwise the checks go on.
					if (PlayerPrefs.GetInt("Cash") >= cheapestCost)
					{
						petsTime = true;
						PlayerPrefs.SetInt("badge_pets", badgeCoolDown);
						return;
					}
				}
			}

			// Playthough Badges
			// If at lv 26 ands above, we let people go to advice
			if (PlayerPrefs.GetInt("badge_advice") <= 0 && levelsUnlocked >= 26)
			{
				// From 26 unlocked levels, advice wins whenever its cooldown is over, ahead of
				// bonus, review and tooltips.
				adviceTime = true;
				PlayerPrefs.SetInt("badge_advice", badgeCoolDown);
				return;
			}
				
			// Needs a new record with at least two stars.
			if (PlayerPrefs.GetInt("badge_bonus") <= 0 && newRecord && earnedStars > 1)
			{
				bonusTime = true;
				PlayerPrefs.SetInt("badge_bonus", badgeCoolDown);
				return;
			}

			if (PlayerPrefs.GetInt("badge_review") <= 0)
			{
				// Review has no other condition, so once its cooldown is over it shows unless an
				// earlier check matched.
				reviewTime = true;
				PlayerPrefs.SetInt("badge_review", badgeCoolDown);
				return;
			}

			// Tooltips only show after the 1st shop is unlocked.
			if (PlayerPrefs.GetInt("badge_toolTip") <= 0 && ShopManager.instance.shopLevel >= 1)
			{
				tooltipsTime = true;
				PlayerPrefs.SetInt("badge_toolTip", badgeCoolDown);
				return;
			}

			print ("WOW.... you get nothing this round");
		}
	}

	/// <summary>
	/// Builds the hint text for the tooltips badge. A random start of 0, 1 or 2 picks a topic, a
	/// topic with nothing to say moves on to the next, and topic 2 always writes text, so the
	/// result is never empty.
	/// </summary>
	string TrevorCalculations()
	{
		string toDoNext = string.Empty;
		int cash = PlayerPrefs.GetInt("Cash");
		int i = Random.Range(0, 3);
		// From shop level 12 there is no next shop entry to read, so the upgrade topic is skipped.
		if (i == 0 && ShopManager.instance.shopLevel >= 12) i++; // no upgrade past the top level

		if (i == 0) // Check shopUpgrades...
		{
			int shopCost = ShopManager.instance.shopData[ShopManager.instance.shopLevel + 1].cost;
			float avgPay = payRate * 3; // an avg of 3 jobs each level

			// Jobs still needed: e.g. cost 1000, cash 400, payRate 50 gives avgPay 150 and 600 /
			// 150 = 4 jobs. The int difference is divided by a float, so the fraction is kept
			// until Ceil rounds up.
			float shopNeeds = Mathf.Ceil((shopCost - cash) / avgPay);

			// Only 1 to 9 jobs are reported; an affordable upgrade, a distant one, or a payRate of
			// 0 (an infinite or NaN quotient) moves on to the pet topic.
			if (shopNeeds > 0 && shopNeeds < 10)
			{
				toDoNext = "Based on the current cashflow, we will need around  " + $"<color=#ffff00ff><size=70>{(int)shopNeeds}</size></color>" + " more jobs in order to upgrade the company!";
			}
			else
			{
				i++;
			}
		}
		if (i == 1) // Check clientFinder Badge...
		{
			int dCost = ShopManager.instance.getPetCost("dog");
			int bCost = ShopManager.instance.getPetCost("bird");
			int cCost = ShopManager.instance.getPetCost("cat");

			// Same cheapest-unlocked-pet rule as in DynamicEnding.
			int pCost = dCost;
			string petSelect = "dog";
			int unlock = PlayerPrefs.GetInt("levelsUnlocked");

			if (unlock >= 13 && bCost < pCost)
			{
				pCost = bCost;
				petSelect = "bird";
			}
			if (unlock >= 25 && cCost < pCost)
			{
				pCost = cCost;
				petSelect = "cat";
			}

			if (cash >= pCost)
			{
				toDoNext = "We have " + $"<color=#00ffffff>${cash}</color>" + ", which is enough to do a " + $"<color=#ffff00ff>marketing</color>" + " campaign! Finding another " + petSelect + " client for only $" + pCost + "!";
			}
			else
			{
				i++;
			}
		}
		if (i == 2) // Collect up SHOP NEEDS!!!
		{
			string time = null;

			// Reports the first gift not ready, in the order food, revenue, capital; revenue and
			// capital count only once the shop reaches levels 2 and 4.
			if (!GiftManager.instance.food.giftReady)
			{
				time = GiftManager.instance.food.RemainingTimeString;
				toDoNext = "News has it that FoodFlix might be releasing a new flavour in " + $"<size=70><color=#ffa500ff>{time}!</color></size>";
			}
			else if (ShopManager.instance.shopLevel >= 2 && !GiftManager.instance.revenue.giftReady)
			{
				time = GiftManager.instance.revenue.RemainingTimeString;
				toDoNext = "We can soon collect our shop's revenue in " + $"<size=70><color=#ffa500ff>{time}!</color></size>";
			}
			else if (ShopManager.instance.shopLevel >= 4 && !GiftManager.instance.capital.giftReady)
			{
				time = GiftManager.instance.capital.RemainingTimeString;
				toDoNext = "Our next round of capital funding will be ready in " + $"<size=70><color=#ffa500ff>{time}!</color></size>";
			}
			else
			{
				toDoNext = "The business is doing well! Cashflow is steady, clients are happy! Keep up the good work!";
			}
		}

		return toDoNext;
	}

	/// <summary>
	/// Lowers every badge counter by one and saves. Counters are not clamped, so unused badges go
	/// negative and stay eligible. A counter set to 4 during an ending drops to 3 at that ending,
	/// then 2, 1 and 0, so the badge can show again four endings later.
	/// </summary>
	void CoolDownUpdate()
	{
		PlayerPrefs.SetInt("badge_Double", PlayerPrefs.GetInt("badge_Double") - 1);
		PlayerPrefs.SetInt("badge_Triple", PlayerPrefs.GetInt("badge_Triple") - 1);
		PlayerPrefs.SetInt("badge_upgrade", PlayerPrefs.GetInt("badge_upgrade") - 1);

		PlayerPrefs.SetInt("badge_food", PlayerPrefs.GetInt("badge_food") - 1);
		PlayerPrefs.SetInt("badge_revenue", PlayerPrefs.GetInt("badge_revenue") - 1);
		PlayerPrefs.SetInt("badge_capital", PlayerPrefs.GetInt("badge_capital") - 1);
		PlayerPrefs.SetInt("badge_twoX", PlayerPrefs.GetInt("badge_twoX") - 1);
		PlayerPrefs.SetInt("badge_pets", PlayerPrefs.GetInt("badge_pets") - 1);

		PlayerPrefs.SetInt("badge_advice", PlayerPrefs.GetInt("badge_advice") - 1);
		PlayerPrefs.SetInt("badge_bonus", PlayerPrefs.GetInt("badge_bonus") - 1);
		PlayerPrefs.SetInt("badge_review", PlayerPrefs.GetInt("badge_review") - 1);
		PlayerPrefs.SetInt("badge_toolTip", PlayerPrefs.GetInt("badge_toolTip") - 1);

		PlayerPrefs.SetInt("badge_quickAd", PlayerPrefs.GetInt("badge_quickAd") - 1);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Offer labels come from finalCash: the half offer is truncated and the double offer equals
	/// finalCash, e.g. 150 shows +$75 and +$150. Call it again whenever finalCash changes.
	/// </summary>
	void CalculateBonus()
	{
		float fifty = finalCash * 0.5f;
		float hundred = finalCash;

		amount50.text = "+$" + (int)fifty;
		amount100.text  = "+$" + (int)hundred;
	}

	public void Bonus50()
	{
		if (SoundMaster.me)
		{
			SoundMaster.me.PlaySound(0);
		}

		// Payout does not wait for the ad; Run50 is invoked after a fixed second.
		AdsManager.instance.ShowVideoAds();

		button50.enabled = false;
		button50.transform.Find("Flasher").GetComponent<Wingwing>().FlashConfirm();

		Invoke("Run50", 1f);
	}

	void Run50()
	{
		print("Force Run 50");
		StartCoroutine("_Bonus50");
	}

	/// <summary>
	/// Adds half of finalCash once, guarded by running50 and bonusUsed so repeated invokes or an
	/// earlier double pay nothing more; e.g. 150 counts up to 225.
	/// </summary>
	IEnumerator _Bonus50()
	{
		if (!running50 && !bonusUsed)
		{
			running50 = true;
			bonusUsed = true;

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(14);
			}

			if (!PlayerPrefs.HasKey("TriedInterstitial"))
			{
				PlayerPrefs.SetInt("TriedInterstitial", 1);
				fingerTutBonus.SetActive(false);
			}

			frame50.color = Color.green;
			button50.enabled = false;
			button50.transform.Find("Flasher").gameObject.SetActive(false);
			button100.gameObject.SetActive(false);

			yield return new WaitForSeconds(0.2f);

			int oldCash = finalCash;
			float bonus = Mathf.Ceil(finalCash / 2);
			finalCash += (int)bonus;

			print("Originally was " + oldCash + " and Final Cash after double is " + finalCash + ".... we added " + bonus);

			float t = 0;
			totalCash.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			totalCash.color = Color.green;

			while (t < 1)
			{
				t += Time.deltaTime * 4;
				totalCash.text = "$" + (int)Mathf.Lerp(oldCash, finalCash, t);
				yield return null;

				// The tick plays after each frame's yield, once per frame of the count-up.
				if (SoundMaster.me)
				{
					SoundMaster.me.PlaySound(37);
				}
			}

			int extraCash = finalCash - oldCash;

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(38);
			}

			// The base amount was saved in SavingPlayerPrefs, so only the increase is added.
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + extraCash);

			Analytix.InterstitialCash(level);
		}
	}

	public void HalfCash()
	{
		StartCoroutine("_HalfCash");
	}

	/// <summary>
	/// Ad-free half bonus: it sets bonusUsed, hides both offers' decorations, then hands the amount
	/// to _CoinEffect, which starts _BonusCash after a one-second coin burst.
	/// </summary>
	IEnumerator _HalfCash()
	{
		if (!bonusUsed)
		{
			bonusUsed = true;

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(14);
			}

			if (!PlayerPrefs.HasKey("TriedInterstitial"))
			{
				PlayerPrefs.SetInt("TriedInterstitial", 1);
				fingerTutBonus.SetActive(false);
			}
			frame50.color = Color.green;
			button50.enabled = false;
			button50.transform.Find("Flasher").gameObject.SetActive(false);
			button50.transform.Find("AllText").gameObject.SetActive(false);
			button100.gameObject.SetActive(false);
			button50.transform.Find("Loader").gameObject.SetActive(false);

			yield return new WaitForSeconds(0.1f);

			// e.g. finalCash 150 gives a bonus of 75.
			int bonus = (int)Mathf.Ceil(finalCash / 2);

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(38);
			}
				
			StartCoroutine(_CoinEffect(bonus, "half"));

			Analytix.DoubleCash(level);
		}
	}

	public void DoubleCash()
	{
		StartCoroutine("_DoubleCash");
	}

	/// <summary>
	/// Pays another finalCash through the coin effect; e.g. 150 becomes 300 once _BonusCash
	/// finishes.
	/// </summary>
	IEnumerator _DoubleCash()
	{
		if (!bonusUsed)
		{
			bonusUsed = true;

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(14);
			}

			frame100.color = Color.green;
			button100.enabled = false;
			button100.transform.Find("Flasher").gameObject.SetActive(false);
			button100.transform.Find("AllText").gameObject.SetActive(false);
			button50.gameObject.SetActive(false);

			yield return new WaitForSeconds(0.1f);

			int bonus = finalCash;

			float t = 0;
			totalCash.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			totalCash.color = Color.green;

			if (SoundMaster.me)
			{
				SoundMaster.me.PlaySound(38);
			}

			StartCoroutine(_CoinEffect(bonus, "double"));

			Analytix.DoubleCash(level);
		}
	}

	public void TripleCash()
	{
		StartCoroutine("_TripleCash");
	}

	/// <summary>
	/// Adds twice finalCash so the total triples; e.g. 100 gives a bonus of 200 and a total of 300.
	/// </summary>
	IEnumerator _TripleCash()
	{
		tripleBadge.SetActive(false);
		yield return new WaitForSeconds(0.5f);

		if (SoundMaster.me)
		{
			SoundMaster.me.PlaySound(29);
		}

		int bonus = finalCash * 2;
		totalCash.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		totalCash.color = Color.green;

		StartCoroutine(_CoinEffect(bonus, "triple"));

		if (SoundMaster.me)
		{
			SoundMaster.me.PlaySound(38);
		}

		Analytix.TripleCash(level);
	}

	/// <summary>
	/// Places the bonus box at whatever paid, scatters coins from it, then after one second starts
	/// _BonusCash with the amount. whereAt is expected to be "half", "double" or "triple"; any
	/// other value scatters no coins and leaves the box where it was, though the cash is still
	/// paid.
	/// </summary>
	IEnumerator _CoinEffect(int howMuch, string whereAt)
	{
		if (SoundMaster.me)
		{
			SoundMaster.me.PlaySound(5);
		}

		float range = 200;
		int amountOfCoins = 0;

		bonusUI.text = "+$" + howMuch.ToString();

		if (whereAt == "half")
		{
			bonusBox.transform.position = button50.transform.position;
			// Half the coins are used, e.g. 10 coins gives 5.
			amountOfCoins = (int)Mathf.Ceil(bonusCoins.Length / 2);
		}
		else if (whereAt == "double")
		{
			bonusBox.transform.position = button100.transform.position;
			amountOfCoins = bonusCoins.Length;
		}
		else if (whereAt == "triple")
		{
			bonusBox.transform.position = new Vector3(tripleBadge.transform.parent.position.x, tripleBadge.transform.position.y, 0);
			amountOfCoins = bonusCoins.Length;
		}

		bonusBox.SetActive(true);

		for (int i = 0; i < amountOfCoins; i++)
		{
			// Each target lies within ±range horizontally and between -range/2 and range
			// vertically, so the burst spreads more upward than downward.
			Vector3 randPos = new Vector3(Random.Range(-range, range), Random.Range(-range/2, range), 0);
			StartCoroutine(SpreadCoin(bonusCoins[i].transform, randPos));
		}

		yield return new WaitForSeconds(1);

		StartCoroutine("_BonusCash", howMuch);
	}

	public void TipsEffect()
	{
		StartCoroutine("_TipsEffect");
	}

	/// <summary>
	/// Pays a random tip: it swaps the gift box for the coin box, scatters every micro coin, then
	/// after a second passes the tip to _BonusCash.
	/// </summary>
	IEnumerator _TipsEffect()
	{
		// The second bound is exclusive. When payRate is below 10, the tip is above payRate, up to 10.
		int tips = UnityEngine.Random.Range(10, payRate);

		bonusGoldUI.text = "+$" + tips.ToString();
		giftBox.SetActive(false);
		coinBox.SetActive(true);

		if (SoundMaster.me)
		{
			SoundMaster.me.PlaySound(5);
		}

		float range = 250;

		for (int i = 0; i < microCoins.Length; i++)
		{
			Vector3 randPos = new Vector3(Random.Range(-range, range), Random.Range(-range/2, range), 0);
			StartCoroutine(SpreadCoin(microCoins[i].transform, randPos));
		}

		yield return new WaitForSeconds(1);

		StartCoroutine("_BonusCash", tips);
	}

	/// <summary>
	/// Moves a coin from its parent's origin toward pos in about half a second, then after a random
	/// 0.01–0.5 s delay enables its TweenTransform.
	/// </summary>
	IEnumerator SpreadCoin(Transform coin, Vector3 pos)
	{
		float t = 0;
		coin.localPosition = Vector3.zero;
		coin.gameObject.SetActive(true);
		Vector3 extraHeight = new Vector3(0, 20, 0);

		while (t < 1)
		{
			t += Time.deltaTime * 2;
			// Each frame lerps from the current position lifted by 20 units with an eased factor,
			// so the coin arcs upward before it settles on pos.
			coin.localPosition = Vector3.Lerp(coin.localPosition + extraHeight, pos, Mathf.SmoothStep(0, 1, t));
			yield return null;
		}

		// Tweener time
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.5f));
		coin.GetComponent<TweenTransform>().enabled = true;
	}

	/// <summary>
	/// Shared end of the coin bonuses: it adds extraAmount to finalCash, refreshes the offer
	/// labels, counts the total up over about a quarter second with a rising pitch, and adds only
	/// the increase to the saved Cash.
	/// </summary>
	IEnumerator _BonusCash(int extraAmount)
	{
		int oldCash = finalCash;
		finalCash += extraAmount;
		CalculateBonus();

		float t = 0;
		totalCash.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
		totalCash.color = Color.green;

		bool flip = true;
		float pitch = 1f;

		while (t < 1)
		{
			t += Time.deltaTime * 4;
			totalCash.text = "$" + (int)Mathf.Lerp(oldCash, finalCash, t);
			yield return null;

			if (SoundMaster.me)
			{
				SoundMaster.me.PlayDynamic(6, pitch);
				// Pitch climbs 0.02 per frame, so a 15-frame count ends near 1.3.
				pitch += 0.02f;
			}
		}

		int extraCash = finalCash - oldCash;

		PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + extraCash);
	}

	/// <summary>
	/// Animator speed changes only when no bonus is offered; with the offer shown, the animation
	/// keeps playing through both calls.
	/// </summary>
	public void PauseWinAnim()
	{
		if (dontShowBonus)
		{
			anim.speed = 0;
		}
	}

	public void ResumeWinAnim()
	{
		if (dontShowBonus)
		{
			anim.speed = 1;
		}
	}

	/// <summary>
	/// Leaves the level. With fewer than 4 levels unlocked it loads the next level directly, named
	/// "Lv" plus level + 1, and spends one Petrol; otherwise it plays menu music and returns to
	/// level select.
	/// </summary>
	public void GameEnd()
	{
		// Continuous added Level
		LevelManager.previousScene = level;
		// previousScene and pressed are static, so the next scene can read them after the load.
		LevelButton.pressed = true;

		if (PlayerPrefs.GetInt("levelsUnlocked") < 4)
		{
			string nextLevel = "Lv" + (level + 1);
			SoundMaster.me.SwitchTracks();

			// Take one petrol off...
			PlayerPrefs.SetInt("Petrol", PlayerPrefs.GetInt("Petrol") - 1);

			SceneManager.LoadScene(nextLevel);
		}
		else
		{
			MenuMusic();
			SceneManager.LoadScene("_LevelSelect");
		}
	}

	void MenuMusic()
	{
		if (SoundMaster.me)
		{
			SoundMaster.me.BackToMenu();
		}
	}
}
