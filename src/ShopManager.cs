/*
 * Runs a pet-care shop screen whose state lives almost entirely in PlayerPrefs: "Cash",
 * "shopLevel", "levelsUnlocked", "PayRate" and one key per owned item, such as "dog_03" or
 * "catFood_11". Start restores owned pets and foods from those keys after a short delay and prices
 * the next pet of each kind. A pet purchase runs as a chain: RandomPet picks an unowned pet and
 * takes the cash at once, InitMessage and TappedMessage step a client chat, FinaliseBuyPet records
 * ownership, and OpenPayRise then ClosePayRise animate the higher pay rate and flash the new pet's
 * frame. Shop upgrades raise "shopLevel", swap building and ship art and unlock GiftManager gifts
 * at fixed levels. Coin, flash and tween effects run as coroutines that share timing fields such
 * as closeReady and sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class ShopManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so other scripts reach the shop through this static field. If two shops exist,
	/// the one whose Awake ran last wins.
	/// </summary>
	public static ShopManager instance;
	
	//////////////////////////////////////
	[Header("XML ELEMENTS")]
	[SerializeField] public FoodItem foodItems;

	
	/// <summary>
	/// One pet or food entry. bought mirrors whether its PlayerPrefs key exists, and alias is the
	/// name shown once the pet is owned.
	/// </summary>
	[System.Serializable] public class Item
	{
		public string alias;
		public bool bought;
	}
	/// <summary>
	/// Serialized item lists, indexed the same way as the matching icon and button arrays, so that
	/// entry i here goes with dogFoodIcon[i] or dogPet[i].
	/// </summary>
	[System.Serializable] public class FoodItem
	{
		public Item[] dogItems, birdItems, catItems;
		public Item[] dogPet, birdPet, catPet;
		
		/// <summary>
		/// PlayerPrefs.Save writes every pending PlayerPrefs change to disk, not only the keys of
		/// these items.
		/// </summary>
		public void Save () {PlayerPrefs.Save();}
	}
	
	
	[Header("FOOD PANEL")]
	// FOOD PANEL
	public UI2DSprite[] dogFoodIcon;
	public UI2DSprite[] birdFoodIcon;
	public UI2DSprite[] catFoodIcon;
	
	
	[Header("BUY PET BUTTONS")]
	// BUY PET BUTTONS
	public petInfo[] dogPet, birdPet, catPet;
	
	[Header("PET CLIENTELE")]
	// PET CLIENTELE
	public UICenterOnChild shopHoriScrollView;
	public Transform[] petPanels;
	public UILabel payRateUI;
	public GameObject dogPetErrorPopup, birdPetErrorPopup, catPetErrorPopup;
	public GameObject dogComplete, birdComplete, catComplete;
	public GameObject dogButton, dogButtonFree, birdButton, birdButtonFree, catButton, catButtonFree;
	
	/// <summary>
	/// UI for one pet slot. InitPets and FinaliseBuyPet switch between activeBox and lockedBox by
	/// ownership, and petName gets the alias only once the pet is owned.
	/// </summary>
	[System.Serializable] public class petInfo
	{
		public GameObject root;
		public GameObject activeBox, lockedBox;
		public UILabel petName, costUI;
	}
	
	
	/// <summary>
	/// The error popup whose hide is pending. Deactivate hides whichever popup this refers to when
	/// the timer fires.
	/// </summary>
	private GameObject shownErrorPopup;
	public UILabel dogPetCostLabel, birdPetCostLabel, catPetCostLabel;
	public GameObject birdPetLock, catPetLock;
	
	/// <summary>
	/// Set by RemoteGiftPurchase so that EndPurchase then opens office panel 1 and flashes the
	/// gifted food icon.
	/// </summary>
	private bool foodGifted;
	private int foodOwned;
	[HideInInspector] public int dogsOwned, birdsOwned, catsOwned;
	
	/// <summary>
	/// Price of the next pet, indexed by how many of that kind are owned. Each table has 13
	/// entries, covering counts 0 to 12; for example, with 3 dogs owned the next dog costs 250.
	/// </summary>
	private int[] dogPrice = new int[]{0, 100, 100, 250, 500, 900, 1300, 1600, 2000, 2500, 3000, 3500, 4000};
	private int[] birdPrice = new int[]{0, 200, 200, 500, 750, 1000, 1300, 1600, 2000, 2500, 3500, 4000, 5000};
	private int[] catPrice = new int[]{0, 200, 300, 500, 750, 1000, 1300, 1600, 2000, 2500, 3500, 4000, 5000};
	
	/// <summary>
	/// Current buy prices. CalculatePetCosts sets them, and a pending free-pet flag can replace
	/// them with a small fixed amount.
	/// </summary>
	private int dogPetCost, birdPetCost, catPetCost;
	
	/// <summary>
	/// Unknown pet names give 0. The value already includes any free-pet override from
	/// CalculatePetCosts.
	/// </summary>
	public int getPetCost (string pet)
	{
		switch (pet)
		{
			case "dog":
				return dogPetCost;
			case "bird":
				return birdPetCost;
			case "cat":
				return catPetCost;
			default:
				return 0;
		}
	}
	
	//////////////////////////////////////
	// USER INTERFACE ELEMENTS
	[Header("UI ELEMENTS")]
	public UILabel mainCashUI;
	public GameObject cashHighlightRed, cashHighlightGreen;
	[Header("FOOD SPRITES")]
	public Sprite[] dogFoodSprites, birdFoodSprites, catFoodSprites;
	public UICenterOnChild CompanyPanelUICenter, PetPanelUICenter;
	private UI2DSprite boughtPetFrame;
	/// <summary>
	/// Holds the key text built by StringPrefs and DeletePrefs. Each call resets its length before
	/// building.
	/// </summary>
	private StringBuilder prefString = new StringBuilder(); // global declaration so that StringBuilder doesnt create a new instance every time method is called
	/// <summary>
	/// Set by the Video* entry points. RandomPet reads it to charge nothing, and FinaliseBuyPet
	/// clears it.
	/// </summary>
	private bool watchedAds;
	
	/// <summary>
	/// Set when a pet is bought while the shop is open. ClosedShop then asks PetManager to refresh
	/// the pets.
	/// </summary>
	public bool madeChanges;
	private bool lvlSelectWasOpen;
	
	[Header("Purchase Panel")]
	public AnimatedAlpha purchasePanel;
	public UI2DSprite purchaseSprite, purchaseShadow;
	public UILabel purchaseLabel;
	public AnimatedAlpha mrWhite;
	/// <summary>
	/// Becomes true only when WhiteFlash has faded the white overlay. Until then EndPurchase does
	/// nothing.
	/// </summary>
	private bool closeReady;
	private UI2DSprite foodIconToFlash;
	
	void Awake () { instance = this; }
	
	
	void Start () 
	{
		// The delay gives other managers time to finish their own setup, since InitPets ends by
		// calling PetManager.instance.InitPets.
		Invoke("InitItems", 0.1f);
		
		// The centring callbacks keep the check-mark toggles in step with whichever panel is
		// centred.
		CompanyPanelUICenter.onCenter += CheckerUpdate;
		PetPanelUICenter.onCenter += PetPanelCheckerUpdate;
		
		
		if(PlayerPrefs.GetInt("cashEarntLast") != 0 &&
		  LevelManager.previousScene != 0) // if shop is loaded by loadtilecollider ||      MenuSequence.instance struct is NOT active (prevscene is shop/outdoor)
		{
			// The coin animation shows the earnings being added on top of the cash total, so it
			// runs on a short delay instead of at once.
			Invoke("CheckCashEarnt", 0.35f);
		}
		else
		{
			UpdateCashUI(); // only updates cash
		}
		
		// PURCHASE PANEL
		RefreshShop();
		
		// The tutorial starts only once at least 9 levels are unlocked and the completion key has
		// never been written. UpgradeShop writes that key on the first upgrade made while the
		// tutorial runs.
		tutorialRunning = false;
		if( !PlayerPrefs.HasKey("ShopTutorialComplete") &&
		   PlayerPrefs.GetInt("levelsUnlocked") >= 9)
		{
			tutorialRunning = true;
			Invoke("ShopTutorial", 0.5f);
		}
		
		// Runs after the tutorial check. Both use the same threshold of 9 unlocked levels, so the
		// shop is either locked or open to the tutorial, never both.
		EarlyShopCheck();
	}
	
	void UpdateCashUI () {mainCashUI.text = "$" + PlayerPrefs.GetInt("Cash");}
	
	/// <summary>
	/// Foods come before pets. InitPets ends by pricing pets and telling PetManager to build its
	/// pets.
	/// </summary>
	void InitItems ()
	{
		InitFoods();
		InitPets();
	}
	
	
	/// <summary>
	/// For each food slot, the key is the prefix plus a two-digit index, such as "birdFood_04". An
	/// owned slot adds to foodOwned and its kind's counter and is marked bought. A missing key
	/// leaves the icon dimmed to black at 25% alpha.
	/// </summary>
	void InitFoods ()
	{
		foodOwned = 0;
		int i;
		StringBuilder keyBuilder = new StringBuilder();
		
		for(i = 0; i < dogFoodIcon.Length; i++)
		{
			// Setting Length to 0 empties the builder so the same one can be reused for every key.
			keyBuilder.Length = 0; // keyBuilder.Clear();
			keyBuilder.Append( "dogFood_" ).Append( i.ToString("00") );
			
			if( PlayerPrefs.HasKey( keyBuilder.ToString() ) )
			{
				foodOwned++;
				meatCount++;
				foodItems.dogItems[i].bought = true;
			}
			else
			{
				dogFoodIcon[i].color = Color.black;
				dogFoodIcon[i].alpha = 0.25f;
			}
		}
		for(i = 0; i < birdFoodIcon.Length; i++)
		{
			keyBuilder.Length = 0;
			keyBuilder.Append( "birdFood_" ).Append( i.ToString("00") );
			
			if( PlayerPrefs.HasKey( keyBuilder.ToString() ) )
			{
				vegeCount++;
				foodOwned++;
				foodItems.birdItems[i].bought = true;
			}
			else
			{
				birdFoodIcon[i].color = Color.black;
				birdFoodIcon[i].alpha = 0.25f;
			}
		}
		for(i = 0; i < catFoodIcon.Length; i++)
		{
			keyBuilder.Length = 0;
			keyBuilder.Append( "catFood_" ).Append( i.ToString("00") );
			
			if( PlayerPrefs.HasKey( keyBuilder.ToString() ) )
			{
				fishCount++;
				foodOwned++;
				foodItems.catItems[i].bought = true;
			}
			else
			{
				catFoodIcon[i].color = Color.black;
				catFoodIcon[i].alpha = 0.25f;
			}
		}
		
		UpdateFoodTracker();
	}
	
	/// <summary>
	/// Rebuilds the owned counts from the "dog_NN", "bird_NN" and "cat_NN" keys, so it can be
	/// called again after keys change, as HackAllPets and UnhackPets do. Birds stay locked below 14
	/// unlocked levels and cats below 26.
	/// </summary>
	void InitPets ()
	{
		StringBuilder keyBuilder = new StringBuilder();
		// The counts start from zero because the loops below only add to them, and
		// CalculatePetCosts uses them as indexes into the price tables.
		dogsOwned = birdsOwned = catsOwned = 0;
		int i = 0;
		
		for(i = 0; i < dogPet.Length; i++)
		{
			keyBuilder.Length = 0;
			keyBuilder.Append( "dog_" ).Append( i.ToString("00") );
			
			if( PlayerPrefs.HasKey( keyBuilder.ToString() ) )
			{
				dogPet[i].petName.text = foodItems.dogPet[i].alias;
				dogsOwned++;
				foodItems.dogPet[i].bought = true;
			}
			else
			{
				dogPet[i].lockedBox.SetActive(true);
				dogPet[i].activeBox.SetActive(false);
			}
		}
		
		// These lock objects are later read through activeSelf by CalculatePetCosts, which skips
		// all button setup for a kind that is still locked.
		if(PlayerPrefs.GetInt("levelsUnlocked") < 14)
		{
			birdPetLock.SetActive(true);
			birdButton.SetActive(false);
		}
		
		for(i = 0; i < birdPet.Length; i++)
		{
			keyBuilder.Length = 0;
			keyBuilder.Append( "bird_" ).Append( i.ToString("00") );
			
			if( PlayerPrefs.HasKey( keyBuilder.ToString() ) )
			{
				birdPet[i].petName.text = foodItems.birdPet[i].alias;
				birdsOwned++;
				foodItems.birdPet[i].bought = true;
			}
			else
			{
				birdPet[i].lockedBox.SetActive(true);
				birdPet[i].activeBox.SetActive(false);
			}
		}
		
		if(PlayerPrefs.GetInt("levelsUnlocked") < 26)
		{
			catPetLock.SetActive(true);
			catButton.SetActive(false);
		}
		
		for(i = 0; i < catPet.Length; i++)
		{
			keyBuilder.Length = 0;
			keyBuilder.Append( "cat_" ).Append( i.ToString("00") );
			
			if( PlayerPrefs.HasKey( keyBuilder.ToString() ) )
			{
				catPet[i].petName.text = foodItems.catPet[i].alias;
				catsOwned++;
				foodItems.catPet[i].bought = true;
			}
			else
			{
				catPet[i].lockedBox.SetActive(true);
				catPet[i].activeBox.SetActive(false);
			}
		}
		
		CalculatePetCosts();
		PetManager.instance.InitPets();
	}
	
	/// <summary>
	/// Reads the price for the current owned count, then works out the pay rate as 5 per pet of any
	/// kind. For example, 3 dogs and 1 bird give 4 pets, "$20", and 20 is stored in "PayRate" for
	/// OpenPayRise. An owned count above 12 would go past the end of the 13-entry price tables.
	/// </summary>
	void CalculatePetCosts ()
	{
		dogPetCost = dogPrice[dogsOwned];
		birdPetCost = birdPrice[birdsOwned];
		catPetCost = catPrice[catsOwned];
		
		int _petTotal = dogsOwned + birdsOwned + catsOwned;
		int _petRate = _petTotal * 5;
		payRateUI.text = "$" + _petRate;
		PlayerPrefs.SetInt("PayRate", _petRate);
		
		// The labels are written before the free-pet overrides below, so they show the table
		// price. A dog at index 0 shows "Free".
		dogPetCostLabel.text = dogPetCost == 0 ? "Free" : dogPetCost.ToString();
		birdPetCostLabel.text = birdPetCost.ToString();
		catPetCostLabel.text = catPetCost.ToString();
		
		bool _freePet;
		
		// DogCost
		_freePet = PlayerPrefs.GetInt("FreeDog") == 1 ? true : false;
		if(_freePet)
		{
			dogPetCost = 10;
			PlayerPrefs.SetInt("FreeDog", 2);
		}
		dogButtonFree.SetActive(_freePet);
		dogButton.SetActive(!_freePet);
		
		// With 12 of a kind owned, the normal buy button is hidden and the completion marker
		// shows.
		if(dogsOwned >= 12)
		{
			dogComplete.SetActive(true);
			dogButton.SetActive(false);
		}
		
		// A locked kind keeps whatever button state InitPets left it in.
		if(!birdPetLock.activeSelf)
		{
			// BirdCost
			_freePet = PlayerPrefs.GetInt("FreeBird") == 1 ? true : false;
			if(_freePet)
			{
				birdPetCost = 20;
				PlayerPrefs.SetInt("FreeBird", 2);
			}
			birdButtonFree.SetActive(_freePet);
			birdButton.SetActive(!_freePet);

			if(birdsOwned >= 12)
			{
				birdComplete.SetActive(true);
				birdButton.SetActive(false);
			}
		}
		
		if(!catPetLock.activeSelf)
		{
			// CatCost
			_freePet = PlayerPrefs.GetInt("FreeCat") == 1 ? true : false;
			if(_freePet)
			{
				catPetCost = 30;
				PlayerPrefs.SetInt("FreeCat", 2);
			}
			catButtonFree.SetActive(_freePet);
			catButton.SetActive(!_freePet);

			if(catsOwned >= 12)
			{
				catComplete.SetActive(true);
				catButton.SetActive(false);	
			}
		}
		
		UpdatePetTracker();
		PetAchievementCheck();
	}
	
	/// <summary>
	/// Does nothing unless the social service reports the player as signed in. Each threshold of 3,
	/// 6 and 12 is nested inside the lower one and is sent only once, with a PlayerPrefs marker
	/// written after each unlock.
	/// </summary>
	private void PetAchievementCheck ()
	{
		if(GS_Social.GS_SocialManager.Instance.Authenticated)
		{
			if(dogsOwned >= 3)
			{
				if(!PlayerPrefs.HasKey("Got3Dogs"))
				{
					GS_Social.GS_SocialManager.Instance.UnlockAchievement("Dog3", 100.0);
					PlayerPrefs.SetInt("Got3Dogs", 1);
				}
				
				if(dogsOwned >= 6)
				{
					if(!PlayerPrefs.HasKey("Got6Dogs"))
					{
						GS_Social.GS_SocialManager.Instance.UnlockAchievement("Dog6", 100.0);
						PlayerPrefs.SetInt("Got6Dogs", 1);
					}
					
					if(dogsOwned >= 12)
					{
						if(!PlayerPrefs.HasKey("Got12Dogs"))
						{
							GS_Social.GS_SocialManager.Instance.UnlockAchievement("Dog12", 100.0);
							PlayerPrefs.SetInt("Got12Dogs", 1);
						}
					}
				}
			}
			
			if(birdsOwned >= 3)
			{
				if(!PlayerPrefs.HasKey("Got3Birds"))
				{
					GS_Social.GS_SocialManager.Instance.UnlockAchievement("Bird3", 100.0);
					PlayerPrefs.SetInt("Got3Birds", 1);
				}
				
				if(birdsOwned >= 6)
				{
					if(!PlayerPrefs.HasKey("Got6Birds"))
					{
						GS_Social.GS_SocialManager.Instance.UnlockAchievement("Bird6", 100.0);
						PlayerPrefs.SetInt("Got6Birds", 1);
					}
					
					if(birdsOwned >= 12)
					{
						if(!PlayerPrefs.HasKey("Got12Birds"))
						{
							GS_Social.GS_SocialManager.Instance.UnlockAchievement("Bird12", 100.0);
							PlayerPrefs.SetInt("Got12Birds", 1);
						}
					}
				}
			}
			
			if(catsOwned >= 3)
			{
				if(!PlayerPrefs.HasKey("Got3Cats"))
				{
					GS_Social.GS_SocialManager.Instance.UnlockAchievement("Cat3", 100.0);
					PlayerPrefs.SetInt("Got3Cats", 1);
				}
				
				if(catsOwned >= 6)
				{
					if(!PlayerPrefs.HasKey("Got6Cats"))
					{
						GS_Social.GS_SocialManager.Instance.UnlockAchievement("Cat6", 100.0);
						PlayerPrefs.SetInt("Got6Cats", 1);
					}
					
					if(catsOwned >= 12)
					{
						if(!PlayerPrefs.HasKey("Got12Cats"))
						{
							GS_Social.GS_SocialManager.Instance.UnlockAchievement("Cat12", 100.0);
							PlayerPrefs.SetInt("Got12Cats", 1);
						}
					}
				}
			}
		}
	}
	
	/////////////////////////////////////////////////////////////////
	[Header("BUSINESS INSIDE PANEL")]
	public UILabel meatCountUI, vegeCountUI, fishCountUI;
	public UIProgressBar meatBar, vegeBar, fishBar;
	/// <summary>
	/// Owned food counts per kind. InitFoods counts them from the saved keys and RemoteGiftPurchase
	/// adds one per gift.
	/// </summary>
	private int meatCount, vegeCount, fishCount;
	private int shopIncome, revenue, foodIncome;
	public GameObject shopLock;
	
	/// <summary>
	/// Shows owned over total for each food kind, both as text and as a bar fill. For example, 3 of
	/// 12 gives "3/12" and a bar value of 0.25.
	/// </summary>
	void UpdateFoodTracker ()
	{
		meatCountUI.text = meatCount + "/" + dogFoodIcon.Length;
		meatBar.value = (float)meatCount / (float)dogFoodIcon.Length;
		vegeCountUI.text = vegeCount + "/" + birdFoodIcon.Length;
		vegeBar.value = (float)vegeCount / (float)birdFoodIcon.Length;
		fishCountUI.text = fishCount + "/" + catFoodIcon.Length;
		fishBar.value = (float)fishCount / (float)catFoodIcon.Length;
	}
	
	public Transform[] bizPanels;
	public biz[] bizLevel; // instances of all BIZ progress-bar levels
	[System.Serializable] public class biz
	{
		public UI2DSprite bar, fill;
		public UILabel name;
	}
	public UI2DSprite apheliaHead;
	public Color green, gray;
	
	/// <summary>
	/// Index 0 is skipped. Rows below shopLevel show green with their shopData name, the row at
	/// shopLevel shows in yellow with apheliaHead placed 0.2 above its bar, and higher rows show
	/// gray with dashes. For example, at shopLevel 3 rows 1 and 2 are green, row 3 is yellow and
	/// the rest are gray. shopData needs at least as many entries as bizLevel.
	/// </summary>
	void UpdateBusinessTracker ()
	{
		for(int i = 0; i < bizLevel.Length; i++)
		{
			if(i != 0)
			{
				if( shopLevel > i )
				{
					bizLevel[i].bar.color = green;
					bizLevel[i].fill.enabled = false;
					bizLevel[i].name.color = Color.white;
					bizLevel[i].name.text = i.ToString("00") + ". " + shopData[i].name;
				}
				else if( shopLevel == i )
				{
					bizLevel[i].fill.enabled = true;
					bizLevel[i].name.color = Color.yellow;
					bizLevel[i].name.text = i.ToString("00") + ". " + shopData[i].name;
					
					Vector3 temp = apheliaHead.transform.localPosition;
					temp.y = bizLevel[i].bar.transform.localPosition.y+0.2f;
					apheliaHead.transform.localPosition = temp;
				}
				else
				{
					bizLevel[i].bar.color = gray;
					bizLevel[i].name.text = i.ToString("00") + ". - - - - - - - - - - - -";
				}
			}
		}
	}
	
	////////////////////
	//BUSINESS >> PETS
	public UILabel dogPetCountUI, birdPetCountUI, catPetCountUI;
	public UIProgressBar dogBar, birdBar, catBar;
	
	/// <summary>
	/// Same owned-over-total display as UpdateFoodTracker, with the total taken from the length of
	/// each pet button array.
	/// </summary>
	void UpdatePetTracker ()
	{
		dogPetCountUI.text = dogsOwned + "/" + dogPet.Length;
		dogBar.value = (float)dogsOwned / (float)dogPet.Length;
		birdPetCountUI.text = birdsOwned + "/" + birdPet.Length;
		birdBar.value = (float)birdsOwned / (float)birdPet.Length;
		catPetCountUI.text = catsOwned + "/" + catPet.Length;
		catBar.value = (float)catsOwned / (float)catPet.Length;
	}
	
	[System.Serializable] public class comic
	{
		public int levelReq;
		public UIButton button;
		public Collider collider;
	}
	public comic[] comics;
	
	/// <summary>
	/// Enables comics in array order and stops at the first one whose levelReq is above the
	/// unlocked level. Any comic after that one is left as it was, so the array has to be sorted by
	/// ascending levelReq.
	/// </summary>
	public void UpdateComicTracker ()
	{
		int _currentLvl = PlayerPrefs.GetInt("levelsUnlocked");
		for(int i = 0; i < comics.Length; i++)
		{
			if(_currentLvl >= comics[i].levelReq)
			{
				comics[i].collider.enabled = true;
				comics[i].button.SetState(UIButtonColor.State.Normal, true);
			}
			else
			{
				return;
			}
		}
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.L))
		{
			UpdateCash(100);
		}
		if(Input.GetKeyDown(KeyCode.I))
		{
			TappedMessage();
		}
		if(Input.GetKeyDown(KeyCode.O))
		{
			StartCoroutine("OpenPayRise");
		}
		if(Input.GetKeyDown(KeyCode.P))
		{
			StartCoroutine("ClosePayRise");
		}
		
		if( Input.GetKeyDown(KeyCode.V) )
		{
			print("dogPetCost: " + dogPetCost + "|| dogsOwned: " + dogsOwned);
		}
	}
	
	/// <summary>
	/// These entry points set free or watchedAds and then share BuyDogs, BuyBirds or BuyCats.
	/// RandomPet reads only watchedAds.
	/// </summary>
	public void FreeDog () { free = true; BuyDogs(); }
	public void FreeBird () { free = true; BuyBirds(); }
	public void FreeCat () { free = true; BuyCats(); }
	
	public void BuyDogs () { RandomPet("dogPet"); }
	public void BuyBirds () { RandomPet("birdPet"); }
	public void BuyCats () { RandomPet("catPet"); }
	
	public void VideoDog () { free = true; watchedAds = true; BuyDogs(); }
	public void VideoBird () { free = true; watchedAds = true; BuyBirds(); }
	public void VideoCat () { free = true; watchedAds = true; BuyCats(); }
	
	/// <summary>
	/// Unknown pet types fall back to the dog popup. Cancelling the pending Deactivate first means
	/// a repeated error keeps the popup up for a full second from the latest call.
	/// </summary>
	public void ErrorPetPurchase (string petType)
	{
		switch (petType)
		{
			case "dogPet":
				shownErrorPopup = dogPetErrorPopup;
				break;
			case "birdPet":
				shownErrorPopup = birdPetErrorPopup;
				break;
			case "catPet":
				shownErrorPopup = catPetErrorPopup;
				break;
			default:
				shownErrorPopup = dogPetErrorPopup;
				break;
		}
		
		MenuSound.instance.BuyError();
		CancelInvoke("Deactivate");
		shownErrorPopup.SetActive(true);
		Invoke("Deactivate", 1.0f);
	}
	void Deactivate () { shownErrorPopup.SetActive(false); }
	
	/// <summary>
	/// finalIndex and finalType carry the pet chosen by RandomPet to FinaliseBuyPet and
	/// PurchasedPetSound, which run later in the chat flow.
	/// </summary>
	bool free;
	bool nikitaSpecial;
	int finalIndex;
	string finalType;
	/// <summary>
	/// Charges the price when the purchase starts, then starts the chat that ends in
	/// FinaliseBuyPet. Only pets not yet bought are drawn from, at random. If every pet of the kind
	/// is owned, chosenPet stays 0. An unknown type uses the dog list at cost 0.
	/// </summary>
	void RandomPet (string petType)
	{
		int chosenPet = 0;
		int productCost = 0;
		
		Item[] petItems = foodItems.dogPet;
		
		switch (petType)
		{
			case "dogPet":
				petItems = foodItems.dogPet;
				productCost = dogPetCost;
				break;
			case "birdPet":
				petItems = foodItems.birdPet;
				productCost = birdPetCost;
				break;
			case "catPet":
				petItems = foodItems.catPet;
				productCost = catPetCost;
				break;
			default:
				petItems = foodItems.dogPet;
				break;
		}
		
		int _cash = PlayerPrefs.GetInt("Cash");
		
		// Watching an ad zeroes the cost for this one purchase. FinaliseBuyPet reports the flag and
		// clears it, so the next purchase is charged normally.
		if(watchedAds)
		{
			productCost = 0;
		}
		
		if(_cash >= productCost)
		{
			if(SoundMaster.me) // clears win sound satisfaction
			{
				SoundMaster.me.KillWin();
			}
			
			// add to list
			List<int> whiteList = new List<int>();
			
			for(int i = 0; i < petItems.Length; i++)
				if(!petItems[i].bought)
					whiteList.Add(i);
			
			if(whiteList.Count > 0)
				chosenPet = whiteList[UnityEngine.Random.Range(0, whiteList.Count)];
			
			// Marks this purchase so ClientAvatarSetup uses its fixed client instead of a random
			// one.
			if(petType == "dogPet" && chosenPet == 7) // special client for this dog
			{
				nikitaSpecial = true;
			}
			
			// The sprite path joins the type and the two-digit index, for example
			// "PetBody/dogPet07".
			StartCoroutine( InitMessage( petItems[chosenPet].alias, "PetBody/" + petType + chosenPet.ToString("00") ) );
			
			finalIndex = chosenPet;
			finalType = petType;
			
			// The amount is negative, so UpdateCash subtracts it. The check above keeps the
			// balance from going below zero.
			UpdateCash(-productCost);
		}
		else
		{
			ErrorPetPurchase(petType);
		}
	}
	
	/// <summary>
	/// Maps the stored type to the species name MenuSound expects. Any other type plays nothing.
	/// </summary>
	public void PurchasedPetSound ()
	{
		switch (finalType)
		{
				case "dogPet":
					MenuSound.instance.PlayPetSound("dog", finalIndex);
					break;
				case "birdPet":
					MenuSound.instance.PlayPetSound("bird", finalIndex);
					break;
				case "catPet":
					MenuSound.instance.PlayPetSound("cat", finalIndex);
					break;
		}
	}
	
	/// <summary>
	/// Makes ownership permanent for the pet RandomPet chose. It swaps the slot to its active box,
	/// shows the alias, writes the "kind_NN" key and reprices all pets. It must run after
	/// RandomPet, because finalType and finalIndex are only set there.
	/// </summary>
	public void FinaliseBuyPet ()
	{
		switch (finalType)
		{
			case "dogPet":
				dogPet[finalIndex].lockedBox.SetActive(false);
				dogPet[finalIndex].activeBox.SetActive(true);
				// Kept so that FlashPetFrame can flash this frame once the pay-rise panel closes.
				boughtPetFrame = dogPet[finalIndex].activeBox.GetComponent<UI2DSprite>();
				
				foodItems.dogPet[finalIndex].bought = true;
				dogPet[finalIndex].petName.text = foodItems.dogPet[finalIndex].alias;
				
				madeChanges = true;
				dogsOwned++;
				
				// When the owned count reaches 2, the flag is cleared before the analytics call,
				// so that purchase is reported without the ad flag.
				if(dogsOwned == 2)
				{
					watchedAds = false;
				}
				Analytix.PetPurchase("Dog", dogsOwned, watchedAds);
				
				PlayerPrefs.SetInt("dog_" + finalIndex.ToString("00"), 1);
				
				CalculatePetCosts();
				break;
			case "birdPet":
				birdPet[finalIndex].lockedBox.SetActive(false);
				birdPet[finalIndex].activeBox.SetActive(true);
				boughtPetFrame = birdPet[finalIndex].activeBox.GetComponent<UI2DSprite>();
				
				foodItems.birdPet[finalIndex].bought = true;
				birdPet[finalIndex].petName.text = foodItems.birdPet[finalIndex].alias;
				
				madeChanges = true;
				birdsOwned++;
				
				if(birdsOwned == 2)
				{
					watchedAds = false;
				}
				Analytix.PetPurchase("Bird", birdsOwned, watchedAds);
				
				PlayerPrefs.SetInt("bird_" + finalIndex.ToString("00"), 1);
				
				CalculatePetCosts();
				break;
			case "catPet":
				catPet[finalIndex].lockedBox.SetActive(false);
				catPet[finalIndex].activeBox.SetActive(true);
				boughtPetFrame = catPet[finalIndex].activeBox.GetComponent<UI2DSprite>();
				
				foodItems.catPet[finalIndex].bought = true;
				catPet[finalIndex].petName.text = foodItems.catPet[finalIndex].alias;
				
				madeChanges = true;
				catsOwned++;
				
				if(catsOwned == 2)
				{
					watchedAds = false;
				}
				Analytix.PetPurchase("Cat", catsOwned, watchedAds);
				
				PlayerPrefs.SetInt("cat_" + finalIndex.ToString("00"), 1);
				
				CalculatePetCosts();
				break;
		}
		
		if(watchedAds)
		{
			watchedAds = false;
		}
	}
	
	/// <summary>
	/// Three cycles, each green for 0.5 s and then white for 0.3 s, about 2.4 s in all.
	/// </summary>
	IEnumerator FlashPetFrame ()
	{
		for(int j = 0; j < 3; j++)
		{
			boughtPetFrame.color = Color.green;
			yield return new WaitForSeconds(0.5f);
			boughtPetFrame.color = Color.white;
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Marks a food as owned in memory and in PlayerPrefs, then saves. Unknown categories are
	/// ignored, but Save still runs.
	/// </summary>
	public void FreeFood (string subCat, int index)
	{
		switch (subCat)
		{
			case "dogFood":
				foodItems.dogItems[index].bought = true;
				StringPrefs("dogFood", index);
				break;
			case "birdFood":
				foodItems.birdItems[index].bought = true;
				StringPrefs("birdFood", index);
				break;
			case "catFood":
				foodItems.catItems[index].bought = true;
				StringPrefs("catFood", index);
				break;
		}
		
		foodItems.Save();
	}
	
	/// <summary>
	/// Hides an open level window that is not already closing and remembers this, so ClosedShop can
	/// show it again.
	/// </summary>
	public void OpenedShop ()
	{
		madeChanges = false;
		
		if(LevelManager.instance.CurrentLevelWindow().activeSelf && 
		  !LevelManager.instance.CurrentExitButton.closing)
		{
			LevelManager.instance.CurrentLevelWindow().SetActive(false);
			lvlSelectWasOpen = true;
		}
	}
	
	public void CheckIfLevelSelectIsOpen ()
	{
		if(LevelManager.instance.CurrentLevelWindow().activeSelf && 
		  !LevelManager.instance.CurrentExitButton.closing)
		{
			LevelManager.instance.CloseCurrentLevelWindow();
		}
	}
	
	/// <summary>
	/// If no level window was hidden on open, the ad colliders are re-enabled instead.
	/// </summary>
	public void ClosedShop ()
	{
		MenuSound.instance.MenuPop();
		
		if(madeChanges)
		{
			PetManager.instance.RefreshPets();
		}
		
		if(lvlSelectWasOpen)
		{
			LevelManager.instance.CurrentLevelWindow().SetActive(true);
			lvlSelectWasOpen = false;
		}
		else
		{
			AdMaster.instance.ReEnableColliders();
		}
	}
	
	// ADVERTISEMENT HACK
	public void HackAllPets ()
	{
		MenuSound.instance.CoinComplete();
		
		for(int j = 0; j < 12; j++)
		{
			foodItems.dogPet[ j ].bought = true;
			StringPrefs("dog", j);
			
			foodItems.birdPet[ j ].bought = true;
			StringPrefs("bird", j);
			
			foodItems.catPet[ j ].bought = true;
			StringPrefs("cat", j);
		}
		
		foodItems.Save ();
		Invoke("InitPets", 0.05f);
	}
	/// <summary>
	/// Removes all 36 pet keys, grants the first dog back, saves, and rebuilds the counts and
	/// prices straight away through InitPets.
	/// </summary>
	public void UnhackPets ()
	{
		for(int j = 0; j < 12; j++)
		{
			foodItems.dogPet[ j ].bought = false;
			DeletePrefs("dog", j);
			foodItems.birdPet[ j ].bought = false;
			DeletePrefs("bird", j);
			foodItems.catPet[ j ].bought = false;
			DeletePrefs("cat", j);
		}
		
		foodItems.dogPet[ 0 ].bought = true;
		
		StringPrefs("dog", 0);
		foodItems.Save ();
		
		InitPets();
	}
	
	/// <summary>
	/// Grants the first bird and the first bird food by writing their keys directly. The owned
	/// counts and trackers are not recounted here.
	/// </summary>
	public void ActivateBird ()
	{
		foodItems.birdPet[ 0 ].bought = true;
		foodItems.birdItems[ 0 ].bought = true;
		
		PlayerPrefs.SetInt("bird_00", 1);
		PlayerPrefs.SetInt("birdFood_00", 1);
		
		foodItems.Save ();
		
		PetManager.instance.RefreshPets();
	}
	public void ActivateCat ()
	{
		foodItems.catPet[ 0 ].bought = true;
		foodItems.catItems[ 0 ].bought = true;
		
		PlayerPrefs.SetInt("cat_00", 1);
		PlayerPrefs.SetInt("catFood_00", 1);
		
		foodItems.Save ();
		
		PetManager.instance.RefreshPets();
	}
	
	/// <summary>
	/// Grants all 12 entries of each pet and food list, 72 keys in all, and saves.
	/// </summary>
	public void FullItemHAX ()
	{
		for(int j = 0; j < 12; j++)
		{
			foodItems.dogPet[ j ].bought = true;
			StringPrefs("dog", j);
			
			foodItems.dogItems[ j ].bought = true;
			StringPrefs("dogFood", j);
			
			foodItems.birdPet[ j ].bought = true;
			StringPrefs("bird", j);
			
			foodItems.birdItems[ j ].bought = true;
			StringPrefs("birdFood", j);
			
			foodItems.catPet[ j ].bought = true;
			StringPrefs("cat", j);
			
			foodItems.catItems[ j ].bought = true;
			StringPrefs("catFood", j);
		}
		
		foodItems.Save ();
		
		PetManager.instance.RefreshPets();
	}
	
	/// <summary>
	/// Builds "key_NN" with a two-digit index, for example "dog_" and 5 give "dog_05", which is the
	/// same format InitFoods and InitPets read.
	/// </summary>
	private void StringPrefs (string key, int index) // for variables like dogFood_00?, dog_00?, bird_00, etc
	{
		prefString.Length = 0; // .Clear()
		
		prefString.Append( key ).Append( "_" ).Append( index.ToString("00") );
		
		PlayerPrefs.SetInt( prefString.ToString(), 1 );
	}
	
	private void DeletePrefs (string key, int index) // for variables like dogFood_00?, dog_00?, bird_00, etc
	{
		prefString.Length = 0; // .Clear()
		
		prefString.Append( key ).Append( "_" ).Append( index.ToString("00") );
		
		PlayerPrefs.DeleteKey( prefString.ToString() );
	}
	
	/// <summary>
	/// Negative amounts are spends. The label is refreshed from the stored value, and the upgrade
	/// button state is checked again shortly after.
	/// </summary>
	public void UpdateCash (int transaction)
	{
		int _cash = PlayerPrefs.GetInt("Cash") + transaction;
		PlayerPrefs.SetInt("Cash", _cash);
		mainCashUI.text = "$" + PlayerPrefs.GetInt("Cash");
		
		Invoke("CheckUpgradeCost", 0.05f);
	}
	
	void ActivatePurchase (string alias, string rscName)
	{
		closeReady = false;
		
		purchaseLabel.text = alias;
		
		Sprite newIcon = Resources.Load<Sprite>(rscName);
		purchaseSprite.sprite2D = newIcon;
		purchaseShadow.sprite2D = newIcon;
		
		purchasePanel.gameObject.SetActive(true);
		StartCoroutine("WhiteFlash");
	}
	
	/// <summary>
	/// Shows the purchase panel for a gifted food. It counts the gift, updates the tracker, checks
	/// achievements and then saves ownership. Unknown food names fall back to dog food. The counter
	/// goes up before UpdateFoodTracker and FoodAchievementCheck, so both see the new total.
	/// </summary>
	public void RemoteGiftPurchase (string alias, string whatFood, int giftNum)
	{
		closeReady = false;
		
		Sprite newIcon;
		
		switch (whatFood)
		{
			case "dogFood":
				newIcon = dogFoodSprites[giftNum];
				foodIconToFlash = dogFoodIcon[giftNum];
				meatCount++;
				break;
			case "birdFood":
				newIcon = birdFoodSprites[giftNum];
				foodIconToFlash = birdFoodIcon[giftNum];
				vegeCount++;
				break;
			case "catFood":
				newIcon = catFoodSprites[giftNum];
				foodIconToFlash = catFoodIcon[giftNum];
				fishCount++;
				break;
			default:
				newIcon = dogFoodSprites[giftNum];
				foodIconToFlash = dogFoodIcon[giftNum];
				meatCount++;
				break;
		}
		
		purchaseLabel.text = alias;
		
		purchaseSprite.sprite2D = newIcon;
		purchaseShadow.sprite2D = newIcon;
		
		// The button panel tween is rewound and replayed on every gift.
		TweenPosition petTween = purchasePanel.transform.Find("ButtonPanel").GetComponent<TweenPosition>();
		petTween.ResetToBeginning();
		petTween.enabled = true;
		
		foodGifted = true;
		
		purchasePanel.gameObject.SetActive(true);
		StartCoroutine("WhiteFlash");
		
		UpdateFoodTracker();
		FoodAchievementCheck();
		FreeFood(whatFood, giftNum);
	}
	
	/// <summary>
	/// Sends each food achievement once, when 12 of a kind are owned and the player is signed in. A
	/// PlayerPrefs marker blocks repeats.
	/// </summary>
	private void FoodAchievementCheck ()
	{
		if(GS_Social.GS_SocialManager.Instance.Authenticated)
		{
			if(meatCount >= 12)
			{
				if(!PlayerPrefs.HasKey("meatAchievement"))
				{
					GS_Social.GS_SocialManager.Instance.UnlockAchievement("dogFood12", 100.0);
					PlayerPrefs.SetInt("meatAchievement", 1);
				}
			}
			
			if(vegeCount >= 12)
			{
				if(!PlayerPrefs.HasKey("vegeAchievement"))
				{
					GS_Social.GS_SocialManager.Instance.UnlockAchievement("birdFood12", 100.0);
					PlayerPrefs.SetInt("vegeAchievement", 1);
				}
			}
			
			if(fishCount >= 12)
			{
				if(!PlayerPrefs.HasKey("fishAchievement"))
				{
					GS_Social.GS_SocialManager.Instance.UnlockAchievement("catFood12", 100.0);
					PlayerPrefs.SetInt("fishAchievement", 1);
				}
			}
		}
	}
	//early lockability
	private void EarlyShopCheck ()
	{
		// Below 9 unlocked levels, the home button's parent is hidden and the shop lock is shown.
		if(PlayerPrefs.GetInt("levelsUnlocked") < 9) // if first 3 lvls aren't unlocked
		{
			homeButtonHighlight.transform.parent.gameObject.SetActive(false);
			shopLock.SetActive(true);
		}
	}
	
	/// <summary>
	/// After 0.25 s, the white overlay fades from 1 to 0 over about one second. Only then does
	/// closeReady allow EndPurchase to close the panel.
	/// </summary>
	IEnumerator WhiteFlash ()
	{
		yield return new WaitForSeconds(0.25f);
		
		float t = 1;
		while(t > 0)
		{
			t -= Time.deltaTime;
			mrWhite.alpha = t;
			yield return null;
		}
		closeReady = true;
	}
	
	/// <summary>
	/// Fades the purchase panel out over about a third of a second, hides it, and puts both alphas
	/// back to 1 for the next time. After a food gift, it opens the food office panel.
	/// </summary>
	public IEnumerator EndPurchase ()
	{
		if(closeReady)
		{
			float t = 1;
			print("CLOSING VIA SHOP MANAGER");
			while(t > 0)
			{
				t -= Time.deltaTime * 3;
				purchasePanel.alpha = t;
				yield return null;
			}
			
			purchasePanel.gameObject.SetActive(false);
			purchasePanel.alpha = 1;
			mrWhite.alpha = 1;
			
			if(foodGifted)
			{
				foodGifted = false;
				StartCoroutine("OpenOffice", 1);
			}
		}
	}
	
	/// <summary>
	/// Four red blinks, each 0.1 s on and 0.05 s off.
	/// </summary>
	public IEnumerator FlashMoneyError ()
	{
		cashHighlightRed.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		cashHighlightRed.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		cashHighlightRed.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		cashHighlightRed.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		cashHighlightRed.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		cashHighlightRed.SetActive(false);
		yield return new WaitForSeconds(0.05f);
		cashHighlightRed.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		cashHighlightRed.SetActive(false);
	}
	
	/////////////////////////////////////////////
	[Header("PhoenixCoins")]
	public GameObject[] phoenixCoins;
	public GameObject phoenixRoot;
	public ParticleSystem phoenixParticle;
	
	/// <summary>
	/// PhoenixCoinJutsu places the coin burst at this world position.
	/// </summary>
	public static Vector3 phoenixOrigin;
	
	public TweenPosition coinHud;
	
	private float coinPitch, coinIntervals;
	private int coinReceived;
	private bool firstCoin;
	private int totalCoin, sequence;
	
	/// <summary>
	/// The label first shows the total from before the earnings, and the coin count and spread grow
	/// with the amount. For example, 300 earned matches the 250 tier, which gives 14 coins spread
	/// over ±90. The top tier uses 20 coins, so phoenixCoins needs at least 20 entries.
	/// </summary>
	public void CheckCashEarnt ()
	{
		int _transaction = PlayerPrefs.GetInt("cashEarntLast");
		mainCashUI.text = "$" + (PlayerPrefs.GetInt("Cash") - _transaction); // pre-transaction value
		
		if(_transaction > 0)
		{
			if(_transaction >= 500)
			{
				PhoenixCoinJutsu(20, 100);
			}
			else if(_transaction >= 250)
			{
				PhoenixCoinJutsu(14, 90);
			}
			else if(_transaction >= 180)
			{
				PhoenixCoinJutsu(10, 80);
			}
			else if(_transaction >= 60)
			{
				PhoenixCoinJutsu(7, 60);
			}
			else if(_transaction >= 30)
			{
				PhoenixCoinJutsu(4, 50);
			}
			else
			{
				PhoenixCoinJutsu(2, 40);
			}
		}
	}
	
	/// <summary>
	/// Each coin flies to a random point in a square of ±range around the root. totalCoin sets how
	/// many pitch steps RaiseCoinSound plays.
	/// </summary>
	public void PhoenixCoinJutsu (int howManyCoins, float range)
	{
		phoenixRoot.transform.position = phoenixOrigin;
		phoenixParticle.Play();
		MenuSound.instance.CoinDrop();
		
		for(int i = 0; i < howManyCoins; i++)
		{
			Vector3 targetPos = new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
			StartCoroutine( SpreadCoin( phoenixCoins[i].transform, targetPos ) );
		}
		
		totalCoin = howManyCoins;
		
		InitCoinSound();
	}
	
	/// <summary>
	/// Lerps each frame from the current position raised by 3 toward the target, with smoothstep
	/// easing. t grows by 1.1 per second, so the flight takes about 0.9 s. After a random pause of
	/// up to 0.5 s, the coin's own TweenTransform takes over.
	/// </summary>
	IEnumerator SpreadCoin (Transform coin, Vector3 pos)
	{
		float t = 0;
		coin.localPosition = Vector3.zero;
		coin.gameObject.SetActive(true);
		
		Vector3 extraHeight = new Vector3(0,3,0);
		
		while(t < 1.0f)
		{
			t += Time.deltaTime * 1.1f;
			coin.localPosition = Vector3.Lerp(coin.localPosition + extraHeight, pos, Mathf.SmoothStep(0, 1, t));
			yield return null;
		}
		
		yield return new WaitForSeconds( Random.Range(0.01f, 0.5f) );
		coin.gameObject.GetComponent<TweenTransform>().enabled = true;
	}
	
	void InitCoinSound ()
	{
		coinReceived = 0;
		firstCoin = true;
		
		// The 1.6 s delay lets the coins spread before the sound and the counter start.
		Invoke("Raise", 1.6f);
	}
	
	void Raise ()
	{
		StartCoroutine("RaiseCoinSound");
		RaiseCoin();
	}
	
	public void PlayCoinSound ()
	{
	}
	
	/// <summary>
	/// Plays totalCoin minus 1 ticks, 0.05 s apart, with pitch rising from 0.7 by 0.3 times the
	/// progress. For 10 coins the pitches run 0.70, 0.73 and so on up to 0.94, and then the
	/// completion sound plays.
	/// </summary>
	public IEnumerator RaiseCoinSound ()
	{
		float progress = 0;
		for(int i = 0; i < totalCoin - 1; i++)
		{
			progress = (float)i/(float)totalCoin;
			coinPitch = 0.7f + (0.3f*progress);
			MenuSound.instance.MoneyFill(coinPitch);
			
			yield return new WaitForSeconds(0.05f);
		}
		MenuSound.instance.CoinComplete();
	}
	
	public void RaiseCoin ()
	{
		StartCoroutine("_RaiseCoin");
	}
	
	/// <summary>
	/// Counts the cash label up from the old total to the current one over about one second.
	/// Mathf.Lerp clamps t, so the last frame shows the exact total even when t passes 1.
	/// </summary>
	IEnumerator _RaiseCoin ()
	{
		cashHighlightGreen.SetActive(true);
		PounceCoinHUD();
		
		int high = PlayerPrefs.GetInt("Cash");
		int low = high - PlayerPrefs.GetInt("cashEarntLast");
		int lerpNum = low;
		float t = 0;
		while(t < 1)
		{
			t += Time.deltaTime;
			
			lerpNum = (int)Mathf.Lerp(low, high, t);
			mainCashUI.text = "$" + lerpNum;
			yield return null;
		}

		cashHighlightGreen.SetActive(false);
	}
	
	private void PounceCoinHUD ()
	{
		coinHud.ResetToBeginning();
		coinHud.enabled = true;
		coinHud.PlayForward();
	}
	
	/////////////////////////////////////////////
	// PET PURCHASE DIALOGUE
	[Header("Chat Messages")]
	// PET FRAME
	public TweenAlpha purchasePetPanel;
	public Collider mrBlue;
	public UILabel incomingMsg;
	public TweenPosition chatSuperNode;
	public Transform[] chatNodes;
	public Color[] clientColor;
	public UITweener[] allTweeners;
	public UI2DSprite clientFrame, clientSpeechBubble, clientAvatar;
	public UILabel clientSpeech, clientName;
	public UILabel apheliasReply;
	public GameObject apheliaFrame, petReveal;
	
	public UI2DSprite petSprite, petShadow;
	public UILabel petNameLabel;
	public bool revealFinished;
	
	private string[] maleClientNames = new string[]{ "Tobin R", "Hugo P", "Felix N", "Dario Q", "Gideon T", "Lucan E", "Sky-Runner", "Rafe O", "Quinn V", "Emil W", "Bram H", "Cole J", "Milo D", "Otis L", "Nate U", "Silas K", "Ezra M", "Arlo C", "Jonah S", "Reid F", "Theo G", "Wes Y", "Abel N", "Kian R", "Ivo P", "Lars B", "Dane T", "Cyrus A", "Flynn Z", "Rory E", "Seth O", "Vince H" };
	private string[] femaleClientNames = new string[]{ "Poppy R", "Iris K", "Greta W", "Opal D", "Wren E", "Cleo B", "Marisol", "Hazel N", "Ruby P", "Tilda S", "Esme K", "Freya N", "Ada V", "Lena O", "Nora U", "Ivy C", "Maeve J", "Elise W", "Juno K", "Flora P", "Thea S", "Gwen O", "Rosa T", "Uma B", "Daisy E", "Pia L", "Celia N", "Orla Y", "Bea V", "Noemi D", "Willa R", "Vera C" };
	
	private string[] clientQuotes = new string[]{
	"Hi, I saw your ad in the paper. Could you help take care of my pet please?",
	"Hello! I'm in need of a pet sitter to look after our pet while we're on holiday! Could you help?",
	"Hello, is this Aphelia? My friend says you look after pets? Would you be available to take care of one more?",
	"Here's my baby. I expect her to be well looked after, regularly groomed and fed on time.",
	"Hello, I'd like to enquire about your services to have my Pet looked after during the day?",
	"I just dont have time to take care of my pet because I work all day and night. Please help!",
	"Can you look after my pet please? He's too much for me to handle!",
	"Hi! Can leave my pet with you for a while? I need to go overseas on a business trip!",
	"Saw your ad online and wanted to ask if you'd be available to look after my pet?",
	"Please help! I've found a stray.. I'd like to keep her but I'm not very good at taking care of animals. ",
	"Do you think I can leave my pet with you for a while, whilst I sort out some personal issues.",
	"My friend referred me to your clinic! She said you could help look after pets for a good price?",
	"Hey Aphelia!  My little guy needs to be looked after while I'm at work.  Can I book you in?",
	"You sound like you know what you're doing.  Can I rely on you to see that my junior gets fed?",
	"Hi there. I found your contact on your website and want to inquire about getting my pet sitted?",
	"I'd like to enrol my pet to your pet care program please. Can I come by this afternoon?",
	"So you guys take care of pets? You think you can look help look after mine for abit?",
	"Can I leave my pet with you guys, and I'll come back to pick her up later on?"
	};
		
	private string[] apheliaQuotes = new string[]{
	"Of course! Send me your details!",
	"Not a problem! :)",
	"You can count on me!",
	"I'll get that all sorted for you!",
	"We'd love to take him in!",
	"We'll take real good care of him!",
	"Leave it with me! :)",
	"Your pet will be well looked after!",
	"Your pet will be in good hands!",
	"I'll be over there as soon as I can!",
	"Looking forward to meeting your pet!",
	"Too easy! Just leave it with me!",
	"Absolutely! Consider it done!",
	"Can do! What's your pet's name?",
	"I'll get right on it!  :)",
	"That would be my pleasure! :)",
	"For sure! You can count on me! :)",
	"Let me book you in now!",
	"Yes we do have some spots left!"
	};
	
	private StringBuilder totalQuotes = new StringBuilder();
	private string rscFile;
	
	public string GetMaleName ()
	{
		return maleClientNames[Random.Range(0, maleClientNames.Length)];
	}
	
	public string GetFemaleName ()
	{
		return femaleClientNames[Random.Range(0, femaleClientNames.Length)];
	}
	
	/// <summary>
	/// Prepares a new chat by resetting the panel and choosing a client, then loads the pet art
	/// from rscName. One random colour is shared by the bubble, the incoming text and the name.
	/// After the popup tween, taps are enabled and the first chat step runs automatically.
	/// </summary>
	public IEnumerator InitMessage (string name, string rscName)
	{
		ResetPetPanel();
		ClientAvatarSetup();
		
		petNameLabel.text = name;
		petSprite.sprite2D = petShadow.sprite2D = Resources.Load<Sprite>(rscName);
		
		UnityEngine.Color speechColor = clientColor[Random.Range(0,clientColor.Length)];
		clientSpeechBubble.color = incomingMsg.color = clientName.color = speechColor;
		
		purchasePetPanel.PlayForward();
		purchasePetPanel.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.9f); // waits for tween of popup to finish
		
		incomingMsg.enabled = false;
		boolTappable = true;
		TappedMessage();
	}
	
	/// <summary>
	/// Blocks taps while the panel is opening or closing. InitMessage sets it and
	/// ClosePetMessagingPanel clears it.
	/// </summary>
	private bool boolTappable;
	/// <summary>
	/// Each tap tweens the chat to the next node and reveals the client, the reply and then the pet
	/// at steps 0, 1 and 2. Once all nodes are used, a tap does nothing until revealFinished is set
	/// elsewhere. After that, it closes the panel, records the pet and opens the pay-rise panel,
	/// and it does this only once because closing clears boolTappable.
	/// </summary>
	public void TappedMessage ()
	{
		if(boolTappable)
		{
			if(sequence < chatNodes.Length-1) // goes through all default messages first, reveal comes last
			{
				if(chatSuperNode.isActiveAndEnabled)
				{
					// Stops any tween still running so the new from and to positions take effect
					// at once.
					chatSuperNode.StopAllCoroutines();
				}
				chatSuperNode.from = chatNodes[sequence].localPosition;
				chatSuperNode.to = chatNodes[sequence+1].localPosition;
				
				chatSuperNode.ResetToBeginning();
				chatSuperNode.PlayForward();
				
				if(sequence == 0)
				{
					clientFrame.gameObject.SetActive(true);
				}
				else if(sequence == 1)
				{
					apheliaFrame.SetActive(true);
				}
				else if(sequence == 2)
				{
					petReveal.SetActive(true);
				}
				
				sequence++;
			}
			else if(revealFinished)
			{
				StartCoroutine( "ClosePetMessagingPanel" );
				FinaliseBuyPet();
				StartCoroutine( "OpenPayRise" );
			}
		}
	}
	
	private void _OpenPayRise () {StartCoroutine("OpenPayRise");}
	
	/// <summary>
	/// Taps are blocked at once, before the reverse tween, so a quick double tap cannot finalise
	/// the pet twice.
	/// </summary>
	IEnumerator ClosePetMessagingPanel ()
	{
		boolTappable = false;
		
		purchasePetPanel.PlayReverse();
		
		if(SoundMaster.me) // clears win sound satisfaction
		{
			SoundMaster.me.UnduckBGM();
		}
		
		yield return new WaitForSeconds(1.0f);
		purchasePetPanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Rewinds every tweener and hides the chat frames so each purchase starts at sequence 0 with
	/// the reveal not finished.
	/// </summary>
	void ResetPetPanel ()
	{
		incomingMsg.enabled = true;
		boolTappable = false;
		revealFinished = false;
		clientFrame.gameObject.SetActive(false);
		apheliaFrame.SetActive(false);
		petReveal.SetActive(false);
		
		foreach (UITweener ui in allTweeners)
		{
			ui.ResetToBeginning();
			ui.enabled = true;
		}
		
		sequence = 0;
	}
	
	/// <summary>
	/// Chooses a random gender and a matching name, then the avatar and two random lines of
	/// dialogue. A pending special pet forces one fixed female client. If that same name is drawn
	/// at random, a male name is drawn instead.
	/// </summary>
	void ClientAvatarSetup ()
	{
		int randyFile = Random.Range(0, 32);
		
		bool isMale = Random.Range(0,2) == 1 ? true : false;
		clientName.text = ( isMale ? maleClientNames[Random.Range(0, maleClientNames.Length)] : femaleClientNames[Random.Range(0, femaleClientNames.Length)] );
		
		if(nikitaSpecial)
		{
			nikitaSpecial = false;
			clientName.text = "Wren E";
			isMale = false;
		}
		else if(clientName.text == "Wren E" && !nikitaSpecial)
		{
			isMale = true;
			clientName.text = ( isMale ? maleClientNames[Random.Range(0, maleClientNames.Length)] : femaleClientNames[Random.Range(0, femaleClientNames.Length)] );
		}
		
		rscFile = SpecialAvatarCheck(isMale, clientName.text);
		
		clientAvatar.sprite2D = Resources.Load<Sprite>( "AvatarS/" + rscFile );
		clientSpeech.text = clientQuotes[Random.Range(0, clientQuotes.Length)];
		apheliasReply.text = apheliaQuotes[Random.Range(0, apheliaQuotes.Length)];
	}
	
	/// <summary>
	/// Maps a client name to its avatar file under "AvatarS/". Names not in the matching gender's
	/// table return null.
	/// </summary>
	public string SpecialAvatarCheck (bool isMale, string name)
	{
		if(isMale == false) // females
		{
			switch (name)
			{
				case "Poppy R":
					return "A4";
				case "Iris K":
					return "A0";
				case "Greta W":
					return "A12";
				case "Opal D":
					return "A12";
				case "Wren E":
					return "A14";
				case "Cleo B":
					return "A17";
				case "Marisol":
					return "A15";
				case "Hazel N":
					return "A13";
				case "Ruby P":
					return "A10";
				case "Tilda S":
					return "A16";
				case "Freya N":
					return "A17";
				case "Ada V":
					return "A8";
				case "Esme K":
					return "A27";
				case "Lena O":
					return "A6";
				case "Nora U":
					return "A24";
				case "Ivy C":
					return "A18";
				case "Maeve J":
					return "A26";
				case "Elise W":
					return "A20";
				case "Juno K":
					return "A9";
				case "Flora P":
					return "A4";
				case "Thea S":
					return "A11";
				case "Gwen O":
					return "A25";
				case "Rosa T":
					return "A5";
				case "Uma B":
					return "A1";
				case "Daisy E":
					return "A8";
				case "Pia L":
					return "A16";
				case "Celia N":
					return "A19";
				case "Orla Y":
					return "A2";
				case "Bea V":
					return "A7";
				case "Noemi D":
					return "A21";
				case "Willa R":
					return "A22";
				case "Vera C":
					return "A3";
				default:
					return null;
			}
		}
		else // is male
		{
			switch (name)
			{
				case "Tobin R":
					return "B0";
				case "Hugo P":
					return "B1";
				case "Felix N":
					return "B2";
				case "Dario Q":
					return "B13";
				case "Gideon T":
					return "B3";
				case "Lucan E":
					return "B4";
				case "Sky-Runner":
					return "B5";
				case "Rafe O":
					return "B10";
				case "Quinn V":
					return "B6";
				case "Boyd X":
					return "B18";
				case "Emil W":
					return "B31";
				case "Bram H":
					return "B12";
				case "Cole J":
					return "B11";
				case "Milo D":
					return "B8";
				case "Otis L":
					return "B9";
				case "Nate U":
					return "B13";
				case "Silas K":
					return "B14";
				case "Ezra M":
					return "B15";
				case "Arlo C":
					return "B16";
				case "Jonah S":
					return "B17";
				case "Theo G":
					return "B27";
				case "Reid F":
					return "B28";
				case "Wes Y":
					return "B29";
				case "Abel N":
					return "B25";
				case "Kian R":
					return "B26";
				case "Ivo P":
					return "B19";
				case "Lars B":
					return "B21";
				case "Dane T":
					return "B7";
				case "Cyrus A":
					return "B23";
				case "Flynn Z":
					return "B22";
				case "Rory E":
					return "B24";
				case "Seth O":
					return "B18";
				case "Vince H":
					return "B30";
				default:
					return null;
			}
		}
	}
	
	
	// PAY RISE
	[Header("PayRise Stuff")]
	public UIPanel payrisePanel;
	public UILabel[] coinValue;
	public UILabel maxValue;
	public Color yellow;
	public GameObject plus5, plus15;
	
	/// <summary>
	/// Set only when OpenPayRise finishes, so _ClosePayRise ignores taps while the counters are
	/// still animating.
	/// </summary>
	private bool payRiseClosable = false;
	
	/// <summary>
	/// Assumes the rate just went up by 5, one pet's worth. For example, with "PayRate" 20 it
	/// starts from 15 and counts the label 15, 16 and so on to 20 over six steps. The max income, 3
	/// times the rate, then counts from 45 up by 3 to 60. Pitch rises 0.02 per tick across both
	/// counts.
	/// </summary>
	public IEnumerator OpenPayRise ()
	{
		int increase = 5;
		int after = PlayerPrefs.GetInt("PayRate");
		int before = after - increase;
		
		int beforeMax = before * 3;
		
		coinValue[2].text = coinValue[1].text = coinValue[0].text = before.ToString();
		maxValue.text = "MAX Income: " + beforeMax;
		
		coinValue[2].color = coinValue[1].color = coinValue[0].color = maxValue.color = Color.white;
		
		payrisePanel.gameObject.SetActive(true);
		
		MenuSound.instance.PayRise();
		yield return new WaitForSeconds(0.75f);
		
		float pitch = 1.0f;
		
		plus5.SetActive(true);
		for (int i = 0; i < increase+1; ++i)
		{
			coinValue[2].text = coinValue[1].text = coinValue[0].text = "$" + before++;
			
			MenuSound.instance.MoneyFill(pitch);
			pitch += 0.02f;
			yield return new WaitForSeconds(0.04f);
		}
		
		coinValue[2].color = coinValue[1].color = coinValue[0].color = yellow;
		coinValue[0].GetComponent<TweenScale>().enabled = true;
		coinValue[1].GetComponent<TweenScale>().enabled = true;
		coinValue[2].GetComponent<TweenScale>().enabled = true;
		
		yield return new WaitForSeconds(0.35f);
		
		for (int i = 0; i < increase; ++i)
		{
			maxValue.text = "MAX Income: $" + (beforeMax+=3);
			
			MenuSound.instance.MoneyFill(pitch);
			pitch += 0.02f;
			yield return new WaitForSeconds(0.04f);
		}
		
		maxValue.GetComponent<TweenScale>().enabled = true;
		maxValue.color = yellow;
		
		payRiseClosable = true;
	}
	
	public void _ClosePayRise ()
	{
		if(payRiseClosable)
		{
			StartCoroutine("ClosePayRise");
			payRiseClosable = false;
		}
	}
	
	/// <summary>
	/// Plays the alpha tween in reverse and waits for it, hides the panel, then rewinds the tweens
	/// so the next open plays them again.
	/// </summary>
	IEnumerator ClosePayRise ()
	{
		payrisePanel.GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(0.45f);
		
		payrisePanel.gameObject.SetActive(false);
		
		payrisePanel.GetComponent<TweenAlpha>().PlayForward();
		payrisePanel.GetComponent<TweenAlpha>().enabled = true;
		
		coinValue[0].GetComponent<TweenScale>().ResetToBeginning();
		coinValue[1].GetComponent<TweenScale>().ResetToBeginning();
		coinValue[2].GetComponent<TweenScale>().ResetToBeginning();
		maxValue.GetComponent<TweenScale>().ResetToBeginning();
		
		plus5.SetActive(false);
		plus5.GetComponent<TweenAlpha>().ResetToBeginning();
		plus5.GetComponent<TweenAlpha>().enabled = true;
		plus5.GetComponent<TweenPosition>().ResetToBeginning();
		plus5.GetComponent<TweenPosition>().enabled = true;
		
		// The bought pet's frame flashes after the panel closes. boughtPetFrame was set in
		// FinaliseBuyPet.
		StartCoroutine("FlashPetFrame");
	}
	
	/////////////////////////////////////////////////////
	// PET SHOP
	public void CenterShopPanel (int whicPet) {shopHoriScrollView.CenterOn( petPanels[whicPet] );}
	//////////////////////////////////
	// TUTORIAL STUFF
	[Header("Tutorial Stuff")]
	public GameObject landForLease;
	public Transform handFinger;
	public Transform[] tutorialNode;
	
	[HideInInspector] public bool tutorialRunning;
	
	/// <summary>
	/// Centres the first world entry in its parent's scroll view and shows the pointing hand.
	/// UpgradeShop hides the hand and ends the tutorial on the first upgrade.
	/// </summary>
	void ShopTutorial ()
	{
		LevelManager.instance.CloseCurrentLevelWindow();
		Transform target = WorldManager.instance.world[0];
		target.parent.GetComponent<UICenterOnChild>().CenterOnPanel(target);
		
		handFinger.gameObject.SetActive(true);
		MenuSound.instance.GiftSound();
		tutorialRunning = true;
	}
	
	////////////////////////////
	// SHOP UPGRADES
	[System.Serializable] public class sData
	{
		public int cost;
		public string name;
		public int income;
	}
	
	public sData[] shopData;
	[Header("UPGRADE SHOP")]
	public bool freeUpgrade;
	
	public UI2DSprite shopSprite, shipSprite;
	public UILabel shopCostUI, companyLevelUI;
	
	public UIButton upgradeButton;
	public GameObject upgradeError;
	
	public Material vehicleMat;
	public Animator building;
	public ParticleSystem upgradeParti;
	
	public Collider shopCol;
	/// <summary>
	/// Backed directly by PlayerPrefs, so each read and write goes to the stored value and survives
	/// scene loads.
	/// </summary>
	public int shopLevel
	{
		get { return PlayerPrefs.GetInt("shopLevel"); }
		set { PlayerPrefs.SetInt("shopLevel", value); }
	}
	
	public int getMeatCount {get{return meatCount;}}
	public int getVegeCount {get{return vegeCount;}}
	public int getFishCount {get{return fishCount;}}
	
	/// <summary>
	/// Income for the current level. shopData[0] has to exist even before anything is built.
	/// </summary>
	public int currentShopIncome {get{return shopData[shopLevel].income;}}
	
	public UI2DSprite homeButtonHighlight;
	public bool homeClicked;
	
	public void UpgradeShop ()
	{
		// This is the price of the next level, so shopData needs 13 entries for levels 0 to 12. At
		// the cap, level 12, its own entry is read and the check below refuses the upgrade.
		int cost = shopData[shopLevel < 12 ? shopLevel+1 : 12].cost;
		
		if(freeUpgrade){cost = 0;} // testMode
		
		if( PlayerPrefs.GetInt("Cash") >= cost && shopLevel < 12 ) // if enough $$
		{
			if( shopLevel < 12 )
			{
				// The level goes up before UpdateCash, so the delayed CheckUpgradeCost and
				// RefreshShop both see the new level.
				shopLevel++;
				
				UpdateCash(-cost);
				MenuSound.instance.Upgrader();
				
				upgradeButton.GetComponent<Wingwing>().TurnOff();
				StartCoroutine("TempLockShopButton");
				
				RefreshShop();
				RefreshCivilians();
				// The label is refreshed because the revenue gift's text depends on the new
				// income.
				GiftManager.instance.revenue.label.text = GiftManager.instance.revenue.RemainingTimeString; // the new income
				
				Analytix.CompanyUpgrade(shopLevel);
				GS_Social.GS_SocialManager.Instance.UnlockAchievement("Shop" + shopLevel.ToString("00"), 100.0);
				
				if(tutorialRunning)
				{
					handFinger.gameObject.SetActive(false);
					landForLease.SetActive(false);
					upgradeButton.transform.Find("Upgrade").GetComponent<UILabel>().text = "Upgrade";
					PlayerPrefs.SetInt("ShopTutorialComplete", 1);
					tutorialRunning = false;
					
					Invoke("ShopBuyCinematic", 2.5f);
				}
				else
				{
					// This 3 s delay matches TempLockShopButton, so the office opens at about the
					// time the button is usable again.
					Invoke("ShowBusinessLevel", 3);
				}
			}
		}
		else
		{
			// Stopping first restarts the one-second popup instead of overlapping two.
			StopCoroutine("ErrorPopup");
			StartCoroutine("ErrorPopup");
		}
	}
	
	void ShopBuyCinematic () {StoryManager.instance.StartStory("shopbuy");}
	
	/// <summary>
	/// Disables the upgrade button for 3 s so the upgrade animation cannot be interrupted by
	/// another upgrade.
	/// </summary>
	IEnumerator TempLockShopButton ()
	{
		upgradeButton.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(3.0f);
		upgradeButton.GetComponent<Collider>().enabled = true;
	}
	
	void ShowBusinessLevel ()
	{
		StartCoroutine("OpenOffice", 0);
	}
	
	IEnumerator ErrorPopup ()
	{
		MenuSound.instance.BuyError();
		upgradeError.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		upgradeError.SetActive(false);
	}
	
	/// <summary>
	/// Triggers the first level button, waits 0.2 s for it, then centres the company panel. Panel 1
	/// flashes the gifted food icon, and panel 0 animates the level bar and then shows the hand
	/// hint.
	/// </summary>
	public IEnumerator OpenOffice (int target)
	{
		LevelManager.instance.levelButtonScript[0].OnClick();
		yield return new WaitForSeconds(0.2f);
		
		CompanyPanelUICenter.CenterOnPanel(bizPanels[target]);
		
		if(target == 1)
		{
			StartCoroutine( "FlashFoodIcon" );
			MenuSound.instance.GiftSound();
		}
		
		if(target == 0)
		{
			StartCoroutine( "ApheliaHeadRise" );
			StartCoroutine( "FlashBizLevel" );
			
			Invoke("TutorialFinger", 1.0f);
		}
	}
	
	/// <summary>
	/// Points the hand only at levels 1, 2, 4 and 7, the same levels at which RefreshGifts unlocks
	/// the food, revenue, capital and 2x gifts. tutorialNode therefore needs 4 entries, and any
	/// other level returns without showing the hand.
	/// </summary>
	public void TutorialFinger ()
	{
		bool active = false;
		
		switch (shopLevel)
		{
			case 1:
				handFinger.localPosition = tutorialNode[0].localPosition;
				active = true;
				break;
			case 2:
				handFinger.localPosition = tutorialNode[1].localPosition;
				active = true;
				break;
			case 4:
				handFinger.localPosition = tutorialNode[2].localPosition;
				active = true;
				break;
			case 7:
				handFinger.localPosition = tutorialNode[3].localPosition;
				active = true;
				break;
			default:
				return;
		}
		
		if(active)
		{
			handFinger.gameObject.SetActive(true);
			RefreshGifts();
		}
	}
	
	public void HideTutorialFinger ()
	{
		if(handFinger.gameObject.activeSelf)
		{
			handFinger.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Four flashes, each green and 1.2 times larger for 0.2 s, then normal for 0.2 s.
	/// foodIconToFlash has to have been set by RemoteGiftPurchase.
	/// </summary>
	IEnumerator FlashFoodIcon ()
	{
		Vector3 originalScale = foodIconToFlash.transform.localScale;
		Vector3 largeScale = originalScale * 1.2f;
		
		yield return null;
		
		for(int i = 0; i < 4; i++)
		{
			foodIconToFlash.color = Color.green;
			foodIconToFlash.transform.localScale = largeScale;
			
			yield return new WaitForSeconds(0.2f);
			
			foodIconToFlash.color = Color.white;
			foodIconToFlash.transform.localScale = originalScale;
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Needs a previous bar to start from, so level 1 or lower leaves the head where
	/// UpdateBusinessTracker put it. The head moves over about one second from the previous bar's
	/// height to the new one, both offset by 0.2.
	/// </summary>
	IEnumerator ApheliaHeadRise ()
	{
		if(shopLevel > 1)
		{
			float from = bizLevel[shopLevel-1].bar.transform.localPosition.y+0.2f;
			float to = bizLevel[shopLevel].bar.transform.localPosition.y+0.2f;
			
			float t = 0;
			Vector3 temp = apheliaHead.transform.localPosition;
			while(t < 1)
			{
				t += Time.deltaTime;

				temp.y = Mathf.Lerp(from, to, Mathf.SmoothStep(0, 1, t));
				apheliaHead.transform.localPosition = temp;
				yield return null;
			}
		}
	}
	
	IEnumerator FlashBizLevel ()
	{
		for(int i = 0; i < 4; i++)
		{
			bizLevel[shopLevel].fill.enabled = false;
			yield return new WaitForSeconds(0.2f);
			bizLevel[shopLevel].fill.enabled = true;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Called after an upgrade so that the civilians and car count follow the new shop level.
	/// </summary>
	void RefreshCivilians ()
	{
		CivilianManager.instance.DeployCivs();
		CivilianManager.instance.RefereshCarAmount();
	}
	
	/// <summary>
	/// Loads art by level, for example "Buildings/b03". Level 0 uses "ship01" because there is no
	/// "ship00". The bounce and particles are skipped in the first second after load, which is when
	/// Start calls this, so they only play on upgrades.
	/// </summary>
	void RefreshShop ()
	{
		string shopRsc = "b" + shopLevel.ToString("00");
		shopSprite.sprite2D = Resources.Load<Sprite>("Buildings/" + shopRsc);
		
		if(Time.timeSinceLevelLoad > 1)
		{
			building.SetTrigger("Boing");
			upgradeParti.Play();
		}
		
		string shipRsc = "ship" + shopLevel.ToString("00");
		if(shopLevel == 0) {shipRsc = "ship01";}
		Texture vehicleTexture = Resources.Load<Texture>("Ships/" + shipRsc);
		vehicleMat.SetTexture("_MainTex", vehicleTexture);
		
		if(shopLevel < 12)
		{
			if(shopLevel == 0)
			{
				landForLease.SetActive(true);
				upgradeButton.transform.Find("Upgrade").GetComponent<UILabel>().text = "Build";
			}
			
			// Below the cap, the price and name shown are those of the next level.
			shopCostUI.text = "$" + shopData[shopLevel+1].cost;
			companyLevelUI.text = shopData[shopLevel+1].name;
		}
		else
		{
			shopCostUI.text = "Maxed!";
			companyLevelUI.text = "Max Level";
		}
		
		UpdateBusinessTracker();
		UpdatePetTracker();
		
		CheckUpgradeCost();
		
		// Gifts are unlocked here only during the first second after load. Later, TutorialFinger
		// calls RefreshGifts after an upgrade.
		if(Time.timeSinceLevelLoad < 1) // prevents repetition of status checker at the end
		{
			RefreshGifts();
		}
		
		Invoke("CheckUpgradesReady", 1);
	}
	
	/// <summary>
	/// Unlocks each gift once its level is reached: food at 1, revenue at 2, capital at 4 and 2x at
	/// 7. The else belongs only to the level 7 check, so shopCol is enabled below level 7. At level
	/// 0 it is enabled here and then disabled again 0.2 s later by ShopColFalse.
	/// </summary>
	void RefreshGifts ()
	{
		if(shopLevel == 0) {Invoke("ShopColFalse", 0.2f);} // prevents offline gift breaking
		
		if(shopLevel >= 1) // food
		{
			GiftManager.instance.food.root.SetActive(true);
			GiftManager.instance.food.lockUI.SetActive(false);
			}
		if(shopLevel >= 2) // purchase
		{
			GiftManager.instance.revenue.root.SetActive(true);
			GiftManager.instance.revenue.lockUI.SetActive(false);
		}
		if(shopLevel >= 4) // capital
		{
			GiftManager.instance.capital.root.SetActive(true);
			GiftManager.instance.capital.lockUI.SetActive(false);
		}
		if(shopLevel >= 7) // 2x pod stuff
		{
			GiftManager.instance.twoX.root.SetActive(true);
			GiftManager.instance.twoX.lockUI.SetActive(false);
		}
		else
		{
			shopCol.enabled = true;
		}
	}
	
	/// <summary>
	/// Starts the home button flash only away from world 0 and only when the food or revenue gift
	/// is ready. It returns after the first match, so each call starts at most one flash.
	/// </summary>
	void CheckUpgradesReady ()
	{
		if (LevelManager.instance.world != 0)
		{
			if(shopLevel > 0 && GiftManager.instance.food.giftReady)
			{
				StartCoroutine("FlashHomeButton");
				return;
			}
			
			if(shopLevel > 1 && GiftManager.instance.revenue.giftReady)
			{
				StartCoroutine("FlashHomeButton");
				return;
			}
		}
	}
	
	/// <summary>
	/// Blinks the home highlight on and off every half second until homeClicked is set from
	/// outside. Only the first three blinks play a sound.
	/// </summary>
	IEnumerator FlashHomeButton ()
	{
		homeClicked = false;
	
		int wingCount = 0;
		
		while(!homeClicked)
		{
			homeButtonHighlight.enabled = true;
			
			if(wingCount < 3)
			{
				MenuSound.instance.WingWing();
				wingCount++;
			}
			
			yield return new WaitForSeconds(0.5f);
			homeButtonHighlight.enabled = false;
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void ShopColFalse() {shopCol.enabled = false;}
	//////////////////////////////////////////////////////////
	
	public void CheckUpgradeCost ()
	{
		if(shopLevel < 12)
		{
			if(freeUpgrade) // testMode
			{
				ToggleButton(true);
			}
			else if(PlayerPrefs.GetInt("Cash") >= shopData[shopLevel+1].cost)
			{
				upgradeButton.GetComponent<Wingwing>().TurnOn();
				ToggleButton(true);
			}
			else
			{
				ToggleButton(false);
			}
		}
		else
		{
			ToggleButton(false);
		}
	}
	
	/// <summary>
	/// Passing true hides the BlueButton overlay sprite, and false shows it.
	/// </summary>
	void ToggleButton (bool value)
	{
		upgradeButton.transform.Find("BlueButton").GetComponent<UI2DSprite>().enabled = !value;
	}
	
	//////////////////////////////
	// UPDATES CENTERCHECKERS FOR ICONS ON OFFICE PANEL AND PET PANEL
	public UIToggle[] checkMark; // checkMark icons
	public UIToggle[] petPanelCheckMark; // checkMark icons
	
	private GameObject lastObject, lastPetPanel; // prevents centerOnChild from repeating when already centered and sliding slack panel
	/// <summary>
	/// The first character of the centred object's name is read as the index into checkMark, so
	/// panel names must start with a digit 0 to 9, or int.Parse throws. The lastObject check
	/// ignores repeated callbacks for the same panel.
	/// </summary>
	void CheckerUpdate (GameObject obj)
	{
		if(obj != lastObject)
		{
			int n = int.Parse(obj.name[0].ToString());
			checkMark[n].value = true;
			lastObject = obj;
		}
	}
	void PetPanelCheckerUpdate (GameObject obj)
	{
		if(obj != lastPetPanel)
		{
			int n = int.Parse(obj.name[0].ToString());
			petPanelCheckMark[n].value = true;
			lastPetPanel = obj;
		}
	}
}
