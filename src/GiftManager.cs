/*
 * Runs the menu's gift features, which come in two kinds. The first kind is one-off pet gifts that
 * Start grants once levelsUnlocked passes a threshold. GiftNotification, EndGift and HideAll then
 * show the gift box and steer the player to the shop button. The second kind is four timed Gift
 * instances (food, revenue, capital, twoX). FixedUpdate ticks them, they save their count and
 * timestamp to PlayerPrefs, and OnApplicationPause rebuilds them. Claim methods use up a gift and
 * then run coroutines that show a popup and wait until the shared waiting flag is cleared, or that
 * animate a coin count before crediting "Cash".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Vectrosity;
public class GiftManager : MonoBehaviour {
    public static GiftManager instance;


  public TweenAlpha mrBlack;
  public UI2DSprite mrWhite;
  public TweenAlpha sunBurst;
  public GameObject giftBox;
  public TweenAlpha ribbon;
    public UILabel giftName;
    public UI2DSprite giftSprite;
    public UI2DSprite giftShadow;
    public UI2DSprite buttonPanel;
  public GameObject giftBoxPopup;
  public ParticleSystem parti;
public TweenScale buttonScale1;


public Animator shopButton;
public UI2DSprite shopButtonYellow;

    public AnimatedAlpha tryArrow;


  /// <summary>
  /// Set once a pet gift has been granted; ShopClicked ignores taps until it is true.
  /// </summary>
  bool giftReady;
      bool shopClicked;
    bool quitReady=false;


/// <summary>
/// These two pick which shop panel CenterPanel shows; a dog-only gift leaves both false.
/// </summary>
bool birdGift;
bool catGift;

    /// <summary>
    /// Set true by the gift coroutines, which then idle until something else clears it before
    /// finishing their purchase or cash bookkeeping.
    /// </summary>
    public bool waiting;

    public GameObject haxToggle;

    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start () {

        // The toggle object is shown only when an "Admin" key exists in PlayerPrefs.
        if (PlayerPrefs.HasKey("Admin"))
            haxToggle.SetActive(true);


        birdGift = catGift = false;
        // Each Free* key is written as soon as its gift is granted, so each pet gift fires once
        // across launches. Thresholds are 4, 15 and 28 unlocked levels. A player who crosses
        // several at once gets one queued GiftNotification per gift.
        if (!PlayerPrefs.HasKey("FreeDog"))
        {

            // The shop button stays hidden until the first pet gift has been granted.
            shopButton.gameObject.SetActive(false);
            if (PlayerPrefs.GetInt("levelsUnlocked") >= 4)
            {
                PlayerPrefs.SetInt("FreeDog",1);
                giftReady = true;
                shopButton.gameObject.SetActive(true);
                Invoke("GiftNotification", 0.5f);
            }
        }
        if (!PlayerPrefs.HasKey("FreeBird"))
        {

            if (PlayerPrefs.GetInt("levelsUnlocked") >= 15)
            {
                PlayerPrefs.SetInt("FreeBird", 1);
                giftReady = true;
                birdGift = true;
                Invoke("GiftNotification",0.5f);
            }
        }
        if (!PlayerPrefs.HasKey("FreeCat"))
        {

            if (PlayerPrefs.GetInt("levelsUnlocked") >= 28)
            {
                PlayerPrefs.SetInt("FreeCat", 1);
                giftReady = true;
                catGift = true;
                Invoke("GiftNotification", 0.5f);
            }
        }
        // Each timed gift rebuilds its countdown or ready state from PlayerPrefs before
        // FixedUpdate starts ticking it.
        food.InitTimer();
        food.InitColor();
        revenue.InitTimer();
        revenue.InitColor();
        capital.InitTimer();
        capital.InitColor();

        twoX.InitTimer();
        twoX.InitColor();

        // Resumes a double-income boost that was active at the last launch; TwoXTimer ends it at
        // once if its deadline has passed.
        if (PlayerPrefs.GetInt("TwoXActive") == 1)
        {
            StartCoroutine("TwoXTimer");
        }


    }
    void VowelTest () {
      string word = "Apple";
      string word2 = "Banana";
      char charOfWord = word[0];
      char charOfWord2 = word2[0];
      bool containsVowel = "aeiouAEIOU".IndexOf(charOfWord) >= 0;
      bool containsVowel2 = "aeiouAEIOU".IndexOf(charOfWord2) >= 0;
      print("apple is "+containsVowel+" and Banana is "+containsVowel2);

  }


  /// <summary>
  /// Shows the dimmed overlay, gift box and particles. It also turns off AdMaster's colliders so
  /// taps don't reach what is underneath; HideAll turns them back on.
  /// </summary>
  public void GiftNotification ()
  {

      quitReady = false;
      mrBlack.gameObject.SetActive(true);
      giftBox.SetActive(true);
AdMaster.instance.ToggleColliders(false);
    parti.gameObject.SetActive(true);

    giftReady = true;

    if (SoundMaster.me)

    SoundMaster.me.KillWin();
  }
  void DogFoodGift ()
  {

    StartCoroutine(DetermineGift_Food("dogFood"));


  }
  void BirdFoodGift ()

  {

    StartCoroutine(DetermineGift_Food("birdFood"));
  }
  void CatFoodGift ()

  {
      StartCoroutine(DetermineGift_Food("catFood"));
  }


/// <summary>
/// Picks a random unbought item from the chosen pet's food list and shows the food-bag popup. It
/// waits until waiting is cleared, then records the purchase through ShopManager.
/// </summary>
IEnumerator DetermineGift_Food ( string whatFood )

{

    int giftNum = 0;

    bool randomising = true;
if (SoundMaster.me)

    SoundMaster.me.KillWin();



    giftBoxPopup.transform.Find("GiftIcon/FoodBag").GetComponent<UI2DSprite>().enabled = true;

    giftBoxPopup.SetActive(true);

    // Any food name not in the switch falls back to the dog list.
    ShopManager.Item[] items = ShopManager.instance.foodItems.dogItems;
    
    switch (whatFood)
    {
        case "dogFood":
            items = ShopManager.instance.foodItems.dogItems;
            break;
        case "birdFood":
            items = ShopManager.instance.foodItems.birdItems;
            break;
        case "catFood":
            items = ShopManager.instance.foodItems.catItems;
            break;
        default:
            items = ShopManager.instance.foodItems.dogItems;
            break;
    }


   int maxRange = 4;

    List<int> foods = new List<int>();
    int foodCount = 0;
    // Unbought indexes become candidates, while bought ones are counted. For example, with 5 items
    // and indexes 0 and 3 bought, foods is {1, 2, 4} and foodCount is 2.
    for (int a = 0; a < items.Length; a++)
    {
        if (!items[a].bought)
        {
            foods.Add(a);
        }
        else
        {
            foodCount += 1;
        }
    }
    if (foods.Count > 0)
    {


      // Unity's integer Random.Range excludes its maximum, so every candidate index can be drawn.
      giftNum = foods[UnityEngine.Random.Range( 0, foods.Count )];

    }

    else
        yield break;

    string itemAlias = items[giftNum].alias;
    waiting = true;
    while (waiting)
        yield return null;

    // Stores how many of this pet's items will be owned after the gift, under keys such as
    // "dogFoodCount".
    PlayerPrefs.SetInt(whatFood + "Count", foodCount + 1);
    ShopManager.instance.RemoteGiftPurchase(itemAlias, whatFood, giftNum);

}

  /// <summary>
  /// Plays the opening animations. It stops the particles, reverses the overlay fade and halts the
  /// pulsing button scale.
  /// </summary>
  public void EndGift ()
  {
    giftBox.transform.Find("GiftBox").GetComponent<TweenTransform>().enabled = true;
    parti.Stop();
    sunBurst.enabled = true;
    mrBlack.PlayReverse();
    ribbon.enabled = true;

    buttonScale1.enabled = false;
    buttonScale1.StopAllCoroutines();
  }
  /// <summary>
  /// Tears down the gift-box scene, then draws attention to the shop button with a wobble, an arrow
  /// and flashing.
  /// </summary>
  public void HideAll ()
  {
        buttonPanel.gameObject.SetActive(false);
        sunBurst.gameObject.SetActive(false);
       mrBlack.gameObject.SetActive(false);
       ribbon.gameObject.SetActive(false);
       giftBox.SetActive(false);
    shopButton.SetTrigger("Wobble");
    StartCoroutine("ShowArrow");
MenuSound.instance.BubblePop();
AdMaster.instance.ToggleColliders(true);
}
  /// <summary>
  /// Fades the arrow in at 2 alpha units per second, so it is fully visible after about 0.5
  /// seconds.
  /// </summary>
  IEnumerator ShowArrow ()

  {


      tryArrow.alpha = 0;

      tryArrow.gameObject.SetActive(true);
      StartCoroutine("FlashShopButton");
      while (tryArrow.alpha < 1)
      {
          tryArrow.alpha += Time.deltaTime * 2;
          yield return null;
      }
  }

/// <summary>
/// Blinks the yellow highlight on and off every half second until ShopClicked sets shopClicked.
/// </summary>
IEnumerator FlashShopButton ()

{

while (!shopClicked)
{
    shopButtonYellow.enabled = true;
    MenuSound.instance.WingWing();
    yield return new WaitForSeconds(0.5f);
    shopButtonYellow.enabled = false;
    yield return new WaitForSeconds(0.5f);

}

}
  public void ShopClicked ()

  {
if (!giftReady)
    return;
      shopClicked = true;
      // Stopping by name works here because HideAll started this chain with string-based
      // StartCoroutine calls.
      StopCoroutine("FlashShopButton");
      tryArrow.gameObject.SetActive(false);
      shopButtonYellow.enabled = false;

      Invoke("CenterPanel", 0.2f);

  }


  /// <summary>
  /// Panel 1 is centred for a bird gift and panel 2 for a cat gift. If both were granted, the cat
  /// call runs last.
  /// </summary>
  void CenterPanel ()
  {
      if (birdGift)




        ShopManager.instance.CenterShopPanel(1);

      if (catGift)


          ShopManager.instance.CenterShopPanel(2);
  }
  #region gift box logic
  /// <summary>
  /// One timed reward. It counts down cooldownInMinutes of wall-clock time, then holds a single
  /// ready gift until UseUpGift spends it. giftCount and the last tick time are saved under the two
  /// key fields so the countdown survives restarts.
  /// </summary>
  [Serializable]public class Gift
    {
        [Header("Key Variables")]
        public double cooldownInMinutes;
        public string giftCount_key;
        public string timeStamp_key;

        public string giftReadyTxt;
        public string giftName;

        [Header("Caches")]
        public GameObject root;
        public GameObject lockUI;
        public GameObject button;
        public UI2DSprite blank;
        public UILabel label;
        /// <summary>
        /// Gifts don't stack: one earned gift makes giftReady true and stops further counting.
        /// </summary>
        private int maxCount = 1;

        // Gift Box internal usage
        private int giftCount;
        private double secondsToNextGift;
        public bool updating;
        private DateTime lastTimeReceived;
        private Color originalColor;

        public bool giftReady
        {
            get { return giftCount >= maxCount; }
        }
        public double SecondsToNextGift
        {
            get { return secondsToNextGift; }
        }

        public void InitColor()
        {
            originalColor = label.color;
        }

        /// <summary>
        /// Based on the saved preferences key,
        /// initialize the timer and get the gift count
        /// from the time stamp
        /// </summary>
        public void InitTimer()
        {
            // A saved count above zero means a gift was earned and not yet used, so the timer is
            // skipped and updating stays false. Otherwise the countdown is rebuilt from the saved
            // tick timestamp. With no timestamp saved yet, the countdown starts from now and that
            // start is saved, so the first gift needs one full cooldown across launches.
            if (PlayerPrefs.GetInt(this.giftCount_key) > 0)
            {
                giftCount = PlayerPrefs.GetInt(giftCount_key);
                // The revenue text is rebuilt from the current shop level's income, so the label
                // shows the amount that would be collected now.
                if (giftName == "Revenue Gift")
                {
                    giftReadyTxt = "COLLECT: $" + ShopManager.instance.shopData[PlayerPrefs.GetInt("shopLevel") ].income;
                }
                label.text = giftReadyTxt;
            }
            else
            {
                if (PlayerPrefs.HasKey(timeStamp_key))
                {
                    var value = PlayerPrefs.GetString(timeStamp_key);
                    lastTimeReceived = new DateTime(long.Parse(value));
                }
                else
                {
                    lastTimeReceived = DateTime.Now;
                    SavePrefs();
                }
                secondsToNextGift = CalculateTime(true).TotalSeconds;
                updating = true;
            }
        }
        /// <summary>
        /// Method is called from the fixed update
        /// it calls StepTime and visualization in one method
        /// so that we limit the calls and increase efficiency
        /// </summary>
        public void Updating()
        {
        // Called from FixedUpdate, where Unity's Time.deltaTime is the fixed step, so StepTime
        // counts down in fixed-step seconds.
        StepTime();
        label.text = this.RemainingTimeString;
        }

        /// <summary>
        /// Calculate how much time has past from the last time a gift was
        /// pulled
        /// </summary>
        public TimeSpan CalculateTime(bool toggler )
        {
            // Returns the time still needed before the next gift. With toggler set, it also shows
            // or hides the claim button to match.
            var currentTime = DateTime.Now;
            var elapsed = currentTime - lastTimeReceived;
            var minutesPast = elapsed.TotalMinutes;

            // Because maxCount is 1, the loop adds at most one gift however many cooldowns have
            // passed. With a 60-minute cooldown and 200 minutes elapsed, giftCount goes from 0 to
            // 1 and the loop stops.
            while (!(giftReady) && minutesPast >= cooldownInMinutes)
            {
                giftCount++;
                lastTimeReceived = DateTime.Now;
                SavePrefs();
            }

            if (giftReady)
            {
                if (toggler)
                    ToggleButton(true);

                return TimeSpan.Zero;
            }

            if (toggler)
                ToggleButton(false);

            // For example, with a 60-minute cooldown and 45 minutes passed, the result is 15
            // minutes, which InitTimer turns into 900 seconds.
            return TimeSpan.FromMinutes(cooldownInMinutes - minutesPast);
        }

        /// <summary>
        /// Getter string to represent the elapsed time
        /// </summary>
        public string RemainingTimeString
        {
            get
            {
                // A ready gift shows its ready text. An empty ready text falls through to the
                // countdown, which then reads zero.
                if (this.giftReady && !string.IsNullOrEmpty(this.giftReadyTxt))
                {
                    if (giftName == "Revenue Gift")
                    {
                        giftReadyTxt = "COLLECT: $" + ShopManager.instance.shopData[PlayerPrefs.GetInt("shopLevel")].income;
                    }
                    return this.giftReadyTxt;
                }
                var time = TimeSpan.FromSeconds(secondsToNextGift);
                // Above one hour the label shows rounded hours, so 1.6 hours displays as ">2 hr".
                if (time.TotalHours > 1)
                {
                    var hours = Mathf.RoundToInt((float)time.TotalHours);
                    return string.Format(">{0} hr{1}", hours, hours > 1 ? string.Empty : string.Empty);
                }
                // TimeSpan.ToString starts "hh:mm:ss", and characters 3 to 7 give minutes and
                // seconds: 00:14:05 shows "14:05".
                return time.ToString().Substring(3, 5);
            }
        }
        /// <summary>
        /// Subtract time, to trickle down the time towards the next gift
        /// Count the amount of likely earned gifts.
        /// </summary>
        public void StepTime()
        {
            // Only counts down while no gift is held. Once the timer reaches zero, AddCount makes
            // a gift ready and the button appears; updating stays true but later calls do nothing
            // until the gift is used.
            if (!giftReady)
            {
                // decrease timer

                if (secondsToNextGift > 0)
                {
                    secondsToNextGift -= Time.deltaTime;
                }
                else
                {
                    // if timer hits zero add a gift

                    AddCount();
                    // if still can't get a gift then reset timer
                    if (giftReady)
                    {
                        SetSecondsToZero();
                        ToggleButton(true);
                    }
                    else
                    {
                        ResetSecondsToNextGift();
                    }
                }





            }




        }
        /// <summary>
        /// Add another usable gift up to a limit of maxCount
        /// </summary>
        void AddCount()
        {
            if (!giftReady)
            {
              giftCount+=1;
                lastTimeReceived = DateTime.Now;
                SavePrefs();
            }
        }

        /// <summary>
        /// Use up a gift, denoting that we used a gift
        /// </summary>
        public void UseUpGift()
        {
            // Spending a gift restarts the cooldown from now. Because almost no time has elapsed,
            // CalculateTime returns the full cooldown, hides the button, and the new state is
            // saved.
            if (giftReady)
            {
                lastTimeReceived = DateTime.Now;
                ResetSecondsToNextGift();
                giftCount--;
                secondsToNextGift = CalculateTime(true).TotalSeconds;
                updating = true;
                ToggleButton(false);
                SavePrefs();
            }
        }

        /// <summary>
        /// Only acts on a change of state. A shown button hides the blank sprite and restores the
        /// label's original colour; a hidden button shows the blank and turns the label yellow.
        /// </summary>
        void ToggleButton(bool value)
        {
            if (button.activeSelf != value)
            {
                button.SetActive(value);
        blank.enabled = !value;
        label.color = value ? originalColor : Color.yellow;
            }
        }

        /// <summary>
        /// Save key prefs
        /// </summary>
        void SavePrefs()
        {
            PlayerPrefs.SetInt(giftCount_key, giftCount);
            // The timestamp is stored as a tick count in a string, because PlayerPrefs has no
            // 64-bit integer type; InitTimer parses it back with long.Parse.
            PlayerPrefs.SetString(timeStamp_key, lastTimeReceived.Ticks.ToString());
            try
            {
                PlayerPrefs.Save();
            }
            catch (Exception e)
            {
                Debug.LogError("Could not save preferences: " + e.Message);
            }
        }

        /// <summary>
        /// Reset timer variable
        /// </summary>
        void SetSecondsToZero()
        {
            secondsToNextGift = 0;  //ONLY WHEN TIME EXPIRES
        }
        void ResetSecondsToNextGift()
        {
            secondsToNextGift = cooldownInMinutes * 60;
        }
    }
    #endregion

    #region Gift logic



    public Gift food;
    public Gift revenue;
    public Gift capital;
    public Gift twoX;
    bool quickLock;
    public GameObject shopLightning;

    public UILabel twoXTimer;

    public double twoXdurationHrs=0.5;

    [Header("Raise Capital Stuff")]
    public GameObject capitalPanel;
    public UI2DSprite[] coinGroup1;

    public UI2DSprite[] coinGroup2;
    public UI2DSprite[] coinGroup3;
    public UI2DSprite[] coinGroup4;

    public UILabel capitalTitleLabel;
    public UILabel capitalLabel;


    bool capitalRunning;

    int round1;
    int round2;
    int round3;
    int round4;

    int capitalRaised;

    public Color[] colors;



    /// <summary>
    /// Debounces the claim methods: for one second after any claim, the others return without
    /// acting.
    /// </summary>
    IEnumerator QuickLock()
    {
        quickLock = true;

        yield return new WaitForSeconds(1f);
        quickLock = false;
    }


    /// <summary>
    /// Spends a ready food gift and picks which pet's food to give. Levels above 14 add bird food
    /// and levels above 26 add cat food to the random choice.
    /// </summary>
    public void GetFoodGift()
    {
        if (food.giftReady && !quickLock)
        {
            food.UseUpGift();
            int foodTypeCount = 1;

            int levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked");

            if (levelsUnlocked > 14)
                foodTypeCount = 2;
            if (levelsUnlocked > 26)
                foodTypeCount = 3;




            int foodType = UnityEngine.Random.Range(0, foodTypeCount);

            // Any type whose shop count has reached 12 passes to the next type. Cat food then
            // falls back to dog, then bird. For example, if type 0 is drawn with a meat count of
            // 12 and a vegetable count of 5, a bird food gift is given.
            if (foodType == 0)
            {
                if (ShopManager.instance.getMeatCount < 12)
                {
                    DogFoodGift();
                }
                else
                {
                    foodType++;
                }
            }
            if (foodType == 1)

            {
                if (ShopManager.instance.getVegeCount < 12)
                {
                    BirdFoodGift();
                }
                else
                {
                    foodType++;
                }
            }
            if (foodType == 2)

            {
                if (ShopManager.instance.getFishCount < 12)
                {
                    CatFoodGift();
                }
                else
                {
                    if (ShopManager.instance.getMeatCount < 12)
                    {
                        DogFoodGift();
                    }

                    else
                    {
                        if (ShopManager.instance.getVegeCount < 12)
                        {
                            BirdFoodGift();
                        }

                        else
                        {

                            print("NO MORE FOOD");
                        }
                    }
                }
            }

            ShopManager.instance.HideTutorialFinger();

            StartCoroutine("QuickLock");
        }
    }
    public void GetCoinGift()
    {
        if (revenue.giftReady && !quickLock)
        {
            revenue.UseUpGift();
            StartCoroutine("CoinGift");


            ShopManager.instance.HideTutorialFinger();


            StartCoroutine("QuickLock");
        }
    }
    /// <summary>
    /// Credits one shop level's income to "Cash" at once. It records the amount and the popup
    /// position for ShopManager's payout display, then shows the coin-sack popup.
    /// </summary>
    IEnumerator CoinGift()
    {
        int bonusGold = ShopManager.instance.shopData[PlayerPrefs.GetInt("shopLevel")].income; ;
        PlayerPrefs.SetInt("cashEarntLast", bonusGold);
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + bonusGold);

        ShopManager.phoenixOrigin = giftBoxPopup.transform.position;

        if (SoundMaster.me)
            SoundMaster.me.KillWin();

        giftBoxPopup.transform.Find("GiftIcon/CoinSack").GetComponent<UI2DSprite>().enabled = true;
        giftBoxPopup.SetActive(true);

        waiting = true;


         while(  waiting   )

           yield return null;

           ShopManager.instance.CheckCashEarnt(); //has to be here, since waiting has to end first, without this the cash may or may not get calculated properly!


           ShopManager.instance.CheckUpgradeCost();


    }

    public void GetTwoXGift()
    {
      if (twoX.giftReady && !quickLock)
      {
          StartCoroutine("QuickLock");
          DoTwoX();
      }
    }
    /// <summary>
    /// Marks the boost active in PlayerPrefs so Start can resume it next launch. It then saves the
    /// activation time under "TwoXStamp" and starts the countdown.
    /// </summary>
    public void DoTwoX()
    {
        twoX.UseUpGift();
        PlayerPrefs.SetInt("TwoXActive", 1);
        shopLightning.SetActive(true);
        AdMaster.instance.TimeStamp("TwoXStamp");

        ShopManager.instance.HideTutorialFinger();

        ShopManager.instance.upgradeParti.Play();
        MenuSound.instance.TwoX();

        StartCoroutine("TwoXTimer");



    }
  /// <summary>
  /// Rebuilds the boost deadline from the saved stamp plus twoXdurationHrs, so the countdown
  /// continues across restarts. With the default 0.5 hours, the boost ends 30 minutes after
  /// activation.
  /// </summary>
  IEnumerator TwoXTimer ()
  {

print("STARTING TWOX TIMER");

      DateTime currentTime = DateTime.Now;

            // The stamp string is parsed as a 64-bit number and read with DateTime.FromBinary.
            long binaryDate = Convert.ToInt64(PlayerPrefs.GetString("TwoXStamp"));

    DateTime activationTime = DateTime.FromBinary(binaryDate);

    DateTime deadline = activationTime.AddHours(twoXdurationHrs);

     TimeSpan timeLeft = deadline.Subtract(currentTime);

     yield return null;

     if  ( timeLeft.TotalSeconds < 0 )
      {
         PlayerPrefs.SetInt("TwoXActive", 0);
          PlayerPrefs.Save();
      }
     else
     {
        shopLightning.SetActive(true);
      StringBuilder timeText = new StringBuilder();


        // Refreshes the label once a second as minutes and seconds only; the hours component is
        // not shown.
        while (  timeLeft.TotalMinutes > 0 )
      {
            currentTime = DateTime.Now;
                    timeLeft = deadline.Subtract(currentTime);
          timeText.Length = 0; // Clear.

          timeText.Append(timeLeft.Minutes.ToString("00"));

          timeText.Append(":");

          timeText.Append(timeLeft.Seconds.ToString("00"));

                    twoXTimer.text = timeText.ToString();

                    yield return new WaitForSeconds(1f);


        }


        // Once the deadline has passed, the lightning effect is turned off and the active flag is
        // cleared and saved.
        if  ( timeLeft.TotalSeconds < 0 )
        {
            MenuSound.instance.NoPetrol();
            shopLightning.SetActive(false);
          PlayerPrefs.SetInt("TwoXActive", 0);
           PlayerPrefs.Save();
        }


     }

  }

    public void RunCapital ()
    {
        if (capital.giftReady && !quickLock)
        {
StartCoroutine("QuickLock");




            DoCapital();

        }
    }

    public void DoCapital ()

    {

        StartCoroutine("RaiseCapital");

    }
    /// <summary>
    /// Spends the capital gift and plays four coin stacks. Each stack lights a random number of
    /// coins, from 3 to 20, and each coin adds income / 20, using integer division.
    /// </summary>
    IEnumerator RaiseCapital ()

    {

        capital.UseUpGift();

        ShopManager.instance.HideTutorialFinger();

capitalRunning = true;

int income =   ShopManager.instance.currentShopIncome;
print("INCOME is "+income);
        // For example, an income of 1000 gives 50 per coin; any income below 20 gives 0.
        int perCoin = income / 20;
        print("Per coin is " + perCoin);

        int coinCount = 0;
        float interval = 0;
        float riseSpeed = 0;
        UI2DSprite[]  coinGroup = coinGroup1;

        capitalRaised = 0;

        float pitch = 0.8f;
        float pitchRise = 0.015f;
        capitalPanel.SetActive(true);

        MenuSound.instance.StartCapital();

        yield return new WaitForSeconds( 0.5f);

for (  int stack = 0; stack < 4;stack ++    )
{

    switch (stack)
    {

        case 0:
            coinGroup = coinGroup1;
            break;
        case 1:
            coinGroup = coinGroup2;
            break;
        case 2:
            coinGroup = coinGroup3;
            break;
        case 3:
            coinGroup = coinGroup4;
            break;

    }


    // Unity's integer Random.Range excludes 21, so each coin group array needs at least 20
    // sprites.
    coinCount = UnityEngine.Random.Range(3, 21);
    // Each coin's delay grows by interval, so the stack slows down. For example, with coinCount = 10,
    // the delays are 0.1, 0.14, 0.18 seconds and so on, totalling 2.8 seconds.
    interval = 0.4f / coinCount;
    riseSpeed = 0.1f;

    switch (stack)
    {
        case 0:
            round1 = coinCount;
            break;
        case 1:
            round2 = coinCount;
            break;
        case 2:
            round3 = coinCount;
            break;
        case 3:
            round4 = coinCount;
            break;

    }

    for (int n = 0; n < coinCount; n++)
    {

        coinGroup[n].color = Color.white;
        coinGroup[n].GetComponent<TweenScale>().PlayForward();

        // For example, stacks of 3, 10, 20 and 5 coins at 50 each raise 1900.
        capitalRaised += perCoin;
        capitalLabel.text = "$" + capitalRaised;

        MenuSound.instance.PlayCapital(pitch);

         if (n == coinCount - 1)
         MenuSound.instance.PlayCaching();



        yield return new WaitForSeconds(riseSpeed);
        riseSpeed += interval;
// Pitch rises across all four stacks, not per stack: from 0.8, the 80th coin plays at 1.985.
pitch += pitchRise;
    }
}

// The capital is added to Cash here; PhoenixCapital counts the label up to it when the panel is
// closed.
PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + capitalRaised);


        ShopManager.instance.CheckUpgradeCost();

        // Only now can CloseCapital act, so the panel can't be closed while coins are still being
        // counted.
        capitalRunning = false;

        MenuSound.instance.Winner();

       StartCoroutine("FlashCapital") ;
    


    }

    /// <summary>
    /// Recolours both labels from colors every 0.3 seconds while the panel is open; colors needs at
    /// least one entry.
    /// </summary>
    IEnumerator FlashCapital ()
    {

        while (capitalPanel.activeSelf)
        {

        capitalTitleLabel.color = colors[UnityEngine.Random.Range(0, colors.Length)];
        capitalLabel.color = colors[UnityEngine.Random.Range(0, colors.Length)];
        yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// Blocks further taps on the panel's close collider and starts the fade-out, then hands the
    /// payout display to PhoenixCapital 0.3 seconds later.
    /// </summary>
    public void CloseCapital ()
    {
        if (!capitalRunning)
        {

            capitalPanel.transform.Find("MrWhite").GetComponent<Collider>().enabled = false;
            capitalPanel.GetComponent<TweenAlpha>().enabled = true;

            Invoke("PhoenixCapital", 0.3f);
        }
    }

    /// <summary>
    /// Restores everything RaiseCapital and CloseCapital changed. The panel is hidden at full alpha
    /// with its collider re-enabled, and every coin goes back to dark grey and unscaled, so the
    /// next run starts clean.
    /// </summary>
    public void FinalCloseCapital()
    {
        print("FINAL CLOSE");
        capitalPanel.SetActive(false);
        capitalPanel.GetComponent<TweenAlpha>().ResetToBeginning();

        capitalPanel.GetComponent<UIPanel>().alpha = 1;
        capitalPanel.transform.Find("MrWhite").GetComponent<Collider>().enabled = true;
        capitalPanel.GetComponent<TweenAlpha>().ResetToBeginning();

        UI2DSprite[] coinGroup = null;

        for (int n = 0; n < 4; n++)
        {

            switch (n)
            {

                case 0:
                    coinGroup = coinGroup1;
                    break;
                case 1:
                    coinGroup = coinGroup2;
                    break;
                case 2:
                    coinGroup = coinGroup3;
                    break;
                case 3:
                    coinGroup = coinGroup4;
                    break;

            }
            for (int l = 0; l < coinGroup.Length; l++)
            {
                coinGroup[l].color = new Color(0.2f, 0.2f, 0.2f);
                coinGroup[l].GetComponent<TweenScale>().ResetToBeginning();

            }

        }
    }
    void PhoenixCapital ()
    {

        // Only the raised amount is recorded here, so the payout display has the figure it shows.
        int bonusGold = capitalRaised;
        PlayerPrefs.SetInt("cashEarntLast", bonusGold);

        ShopManager.phoenixOrigin = giftBoxPopup.transform.position;

        if (SoundMaster.me)
            SoundMaster.me.KillWin();


        ShopManager.instance.CheckCashEarnt();


    }
    #endregion
    /// <summary>
    /// Only gifts with updating set are ticked. InitTimer leaves it false for a gift that was
    /// already ready at load time, so that gift's label keeps its ready text.
    /// </summary>
    private void FixedUpdate()
    {
        #region gift logic
        if (food.updating)
            food.Updating();
        if (revenue.updating)
            revenue.Updating();
        if (capital.updating)
            capital.Updating();
        if (twoX.updating)
            twoX.Updating();
            #endregion
    }
    #region app pause

    bool applicationWasPaused = false;

    /// <summary>
    /// Pausing stops all four countdowns. On resume, each gift is rebuilt from its saved wall-clock
    /// timestamp, so time spent in the background still counts toward the next gift.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            //save data and switch off updating. only called when the pause state starts
            applicationWasPaused = true;
            food.updating = revenue.updating = capital.updating = twoX.updating = false;
        }
        else
        {
            if (applicationWasPaused)
            {
                applicationWasPaused = false;
                //restore states, only when pause ends and the app was previously paused
                food.InitTimer();
                revenue.InitTimer();
                capital.InitTimer();
                twoX.InitTimer();

            }
        }
    }


    #endregion
}
