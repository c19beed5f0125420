/*
 * Plays illustrated story chapters. StartStory shows the panel, picks the chapter's run of quotes
 * in story through storyLength, starts its music and loads its voice clips and pictures from an
 * asset bundle in AssetLoad. After loading, the picture swipes in, and the first PictureStopped
 * call fades in the text box. From then on, each tap through SiftQuote either finishes the line
 * being typed or moves quote and voice clip forward together. When the run is used up, EndStory
 * reports progress and skips the music ahead, and the next PictureStopped hides the panel through
 * HideStoryPanel, which fades the music, runs first-time follow-ups and unloads the bundle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class StoryManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the StoryManager that woke most recently, so other classes reach it as
	/// StoryManager.instance.
	/// </summary>
	public static StoryManager instance;

	[Header("Component Caches")]
	public UIPanel storyPanel;
	public Animator storyPanelAnim;
	public UI2DSprite picture;
	public Animator pictureAnim;
	public UILabel textbox;
	public UILabel tapToContinue;
	public AnimatedAlpha textArea;
	public UIProgressBar voProgressBar;

	[Header("Audio Caches")]
	public AudioSource audia;
	public AudioClip intro;
	public AudioClip outro;
	/// <summary>
	/// Holds the "FinalEnding" clip loaded from Resources for the final chapter, where it replaces
	/// the intro music on audia.
	/// </summary>
	AudioClip endingClip;


	/// <summary>
	/// Chapter kind chosen by StartStory. When replay is false, HideStoryPanel picks a follow-up
	/// from it: shopBuy points the shop tutorial finger, intro clicks the current world's level
	/// button, and outro flashes the exit button and right arrow. Mid and none add nothing.
	/// </summary>
	enum section
	{
		none,
		intro,
		outro,
		mid,
		shopBuy
	}

	/// <summary>
	/// True while AnimateText is typing a quote. A second AnimateText call while it is set clears
	/// it, which ends the typing loop and shows the whole line at once.
	/// </summary>
	bool txting;
	/// <summary>
	/// Set by the first PictureStopped of a chapter so the text reveal starts once per chapter;
	/// SiftQuote ignores taps until it is set.
	/// </summary>
	bool introed;
	/// <summary>
	/// Set by EndStory. It makes NextPic clear the picture, SiftQuote ignore taps and
	/// PictureStopped hide the panel.
	/// </summary>
	bool ending;
	/// <summary>
	/// Index into story of the quote on screen; quoteLength is one past the chapter's last quote,
	/// and SiftQuote ends the chapter once currentQuote reaches it.
	/// </summary>
	int currentQuote;
	int quoteLength;
	int pictureIndex;
	int quoteTrigger;
	string typedText;
	int myDex;
	/// <summary>
	/// Per chapter, x is the first index into story and y the number of quotes; z is zero in every
	/// entry. For index 1, (8, 6) gives quotes 8 to 13, and for index 18, (143, 30) gives quotes
	/// 143 to 172.
	/// </summary>
	Vector3[] storyLength = { new Vector3 (00, 08, 00), new Vector3 (08, 06, 00), new Vector3 (14, 07, 00), new Vector3 (21, 04, 00),
							  new Vector3 (25, 08, 00), new Vector3 (33, 11, 00), new Vector3 (44, 12, 00), new Vector3 (56, 08, 00),
							  new Vector3 (64, 11, 00), new Vector3 (75, 08, 00), new Vector3 (83, 07, 00), new Vector3 (90, 06, 00),
							  new Vector3 (96, 08, 00), new Vector3 (104, 08, 00), new Vector3 (112, 08, 00), new Vector3 (120, 08, 00),
							  new Vector3 (128, 08, 00), new Vector3 (136, 07, 00), new Vector3 (143, 30, 00) };
		
	/// <summary>
	/// Chapter number set by StartStory: 0 for "shopbuy" and 1 to 18 for the other names in world
	/// order, selecting a storyLength entry. The value 18 also selects the ending music, the extra
	/// pictures and the credits.
	/// </summary>
	int index;

	section storyType;


	/// <summary>
	/// Every quote of every chapter in play order; each chapter is a contiguous range picked
	/// through storyLength. A speaker name before "\n" is displayed as part of the text.
	/// </summary>
	string[] story = {
	//world one intro [0 - 7]
	"With all the money I’ve been earning,\u0020\u0020I decided it was time to rent out a small studio space!",
	"It was a hefty investment, but I feel like I’m, now, officially a real business!",
	"My dream is starting to become a reality!",
	"I can only imagine what it would be like when my business, one day, becomes successful!",
	"There’s no time to waste,",
	"I know I’ll need to start working extra hard, if I am to keep up with paying rent every month,",
	"but I am more inspired than ever!",
	"Oh crap,\u0020\u0020I still need to chase Bob up on my pet care license!",

	//world one mid [8 - 13]
	"I'm Aphelia Ellis and this is the story of how I started my pet care business.",
	"My friends and family thought running a business would hinder my life,",
	"that I needed something stable; something corporate.",
    "They called me naïve... but I called ME ambitious!",
    "Just two hours after posting my first ad, I was already on my way to meet my first client!",
	"See?! Ambitious!",

	//world one outro [14 - 20]
	"I received a call from PetCorp regarding my Pet Care license.",
	"Bob, the PetCorp rep, blew me away with the sheer amount of hidden costs!",
	"BOB:\nSo on top of the initial setup cost, there's also the application fee and a 20% tax fee.",
	"BOB:\nOnce the payments have come through, we can finalise your license!",
	"Unbelievable! I'm not gullable, anymore, promise.",
	"Luckily, I had some seed capital thanks to my family and friends, and was only a thousand dollars short...",
	"A few more jobs solved that problem!",
	"I finally mustered up the remaining cash and was able to pay PetCorp those ridiculous fees!",
	"Thanks to my new Pet Care license, I can begin providing licensed Pet services!",
	"And,\u0020I can even operate legally anywhere in the world! Woohoo!",

	//world two intro [21 - 24]
	"As work was dying down in Suburbville, I decided to try my luck at the next nearest city, Tropica!",
	"Tropicapolis. The place known for its beaches, tourists and exotic beverages. Boy were they strong!",
  	"APHELIA:\nAnd so when my Puppy Premo was put down...",
	"BART:\nYou decided to help take care of other people's pets.",

	//world two mid [25 - 32]
	"APHELIA:\nYes Mr Ender! You just get me! *Hiccup*",
	"BART:\nYou seem like nice girl. Let me introduce you to our boss.",
	"BART:\nHe owns this bar and 20 other businesses. He also does business coaching!",
	"I really needed some business advice! Bart was really sweet to organise a meeting for me with his Boss.",
	"Meanwhile, I had to get busy finding more clients!",
	"I spent some savings on printing posters to try gain more clients.",
	"Little did I know,\u0020It’s an illegal thing to do!",
	"OFFICER:\nFreeze! Hold it right there, scum!",
	
	//world two outro [33 - 43]
	"APHELIA:\n...Scum?! I was just putting up some advertisements...",
	"OFFICER:\nDid you know that vandalising council property is in violation of section 195 of the criminial act?!",
	"APHELIA:\nOh… Sorry, I wasn’t aware this was vandalism.",
	"APHELIA:\nI saw others doing it, so I thought it was okay...",
	"OFFICER:\nI won't give you a ticket this time, but I expect them all taken down, immediately!",
	"*Sigh* It took almost double the time to remove them than it was to put them up!",
	"Luckily, some people must’ve seen it..\u0020as I did receive a few inquiries!",
	"I guess it,\u0020kind of paid off.",
	"I finally got a chance to meet with Bart's boss, Mr Cocheman!\u0020You can just tell he was a very smart man.",
	"Apparently he was awarded the World's Most Successful Entreprenuer last year!",

	//world three intro [44 - 52]
	"COCHEMAN:\nSo...\u0020Bart mentioned you own a pet care business?",
	"APHELIA:\nYes Sir. Bart said you could help me?",
	"COCHEMAN:\nWell...\u0020a good entrepreneur must be able to make tough decisions quickly,",
	"COCHEMAN:\nwithout paralysis by analysis.",
	"COCHEMAN:\nMy coaching fee is usually fifty thousand but,\u0020I like you.",
	"COCHEMAN:\nHow does ten thousand sound?",
	"COCHEMAN:\nAnd I can teach you everything you need to create a successful business.",
	"Damn!\u0020Yes it was expensive,\u0020but at the same time,",
	
	//world three mid [53 - 63]
	"I was afraid an opportunity like it would never come around,\u0020again!",
	"A tough decision indeed...",
	"I took the plunge and borrowed a bank loan to enrol into Mr. Cocheman's training program!",
	"First thing he did was cringe at the fact that I had no business plan.",
	"COCHEMAN:\nFirst of all, you need an awesome business name.",
	"APHELIA:\nWhat about Aphelia's Pet Care?!",
	"COCHEMAN:\nThat's about as awesome as watching paint dry...",
	"APHELIA:\nI like watching paint dry.\u0020It's soothing...\u0020",
	"COCHEMAN:\nSecondly, you need a business model! What are your different revenue streams?",
	"It was some really great advice that I still use today!\u0020It felt like my business was finally taking shape!",

	//world three outro [64 - 74]
	"I received a call at 6am. I’ve never woken up this early in my life!",
	"It was Mr Cocheman, and he immediately started lecturing me for still sleeping in!",
	"COCHEMAN:\nOkay, kid! Lesson one - Wake up early!",
	"COCHEMAN:\nPeople start work at nine a.m,\u0020so your business should already be open by seven a.m!",
	"COCHEMAN:\nOtherwise you’re losing two hours of potential clients!",
	"APHELIA:\nUh huh…?\n\nI was still half-awake and barely paying attention.",
	"COCHEMAN:\nToday,\u0020I want you to research into the market demands.",
	"COCHEMAN:\nWhat are people complaining about in the Pet Care industry?\u0020And what solutions can you offer?",
	"COCHEMAN:\nThat...is how your business will stand out.",
	"*Yawn* Time to get to work, I guess…\u0020",
	"But first thing’s first, a nice cup of coffee!",

	//world four intro [75 - 82]
	"Every month, Mr Cocheman continued teaching me strategies for running a successful business!",
    "COCHEMAN:\nMarket Research! Just because people love your business here,",
	"COCHEMAN:\ndoesn't mean they'll love it in another city!",
	"COCHEMAN:\nMy advisors say Skyrose have the largest population of pet owners!",
	"COCHEMAN:\nThat's where you need to be!",
	"Skyrose! I always wanted to see that place!",
	"Even though it will cost me what little I had left in savings,\u0020I knew it could potentially eventually pay off.",
	"And it just so happens, there's a special promotion for all flights to Skyrose! Perfect timing.",

	//world four mid [83 - 89]
	"Skyrose was as beautiful as everyone said. However I didn't have time for a holiday,",
	"and I needed to get some clients soon before my savings ran out!",
	"APHELIA:\nHello Ma'am! Aphelia's Pet Care,\u0020at your service!",
	"OLDA:\nWhat's that dear? You want to feel my pet bear?", 
	"APHELIA:\nNo Ma'am. I look after hungry pets!",
	"OLDA:\nYou're an angry vet?! Ahh!",
	"Well,\u0020this was going to take a while. Let's see who else we can find.",
	"Everyone here, lived together as one big family.",
	
	//world four outro [90 - 95]
	"The elderly looked after all the pets, so nobody really needed my services.",	
	"I tried\u0020for days but only managed to get a handful of clients.",
	"With rent to pay and little mouths to feed, I’ve never seen my savings drop so quickly!",
	"This was so much easier back home. The price you pay for living abroad I guess.",
	"I’m not giving up yet, but it looks like it’s still\u0020gonna be InstaRamen for the next few days…",

	//world five intro [96 - 103]
	"I’d been in Skyrose for a few weeks now.",
	"Cashflow had dropped significantly, I still had the stupid loan to pay off,",
	"and my savings were running out. I had to figure out a solution real soon...",
	"BOYD:\nLook Abey! It's that pet lady, and she has a cute kitty!",
	"ABIGAIL:\nNaaww! That looks just like Aunt Hannah's cat!\u0020She loves pets too.",
	"BOYD:\nYeh! She has lots of pets.",
	"ABIGAIL:\nMaybe you could help look after them.\u0020She lives near Winterway.",
	"Great! Winterway was only an hour drive from Skyrose. Perhaps my luck was turning around...",

	//world five mid [104 - 111]
	"Turning around\u0020to be even worse!",
	"I got lost along the way, and it took me over three hours to get to Winterway!",
	"Freezing in the snow,\u0020I began cold calling, no pun intended,",
	"and the first person I called was those kids' aunty.",
	"APHELIA:\nHello, am I speaking to Hannah? My name's Aphelia from Aphelia's Pet Care.",
	"APHELIA:\nYour niece Abigail mentioned you could use someone to look after your pets?",
	"Turns out, she wanted to hire me on the spot! Perfect!",
	"Okay, NOW my luck was finally turning around.",

	//world five outro [112 - 119]
	"Wow! I was getting swamped with requests! Everyone here needed their pets taken care of,",
	"but apparently the local pet care studio had a poor reputation.",
	"All the more clients for me, I guess!",
	"Although I quickly became overwhelmed with the workload,",
	"and needed to hire a few people to help me out!",
	"I guess you can call that a good thing!",
	"I was only just getting used to being employed,",
    "and now...I,\u0020am the employer!",

    //world six intro [120 - 127]
	"Winterway was a real life saver! There was way more work compared to Skyrose.",
    "I got my finances back to a surplus,\u0020and could, finally, afford some new clothes!",
	"Walking around the mall, I came across a commercial that changed everything!",
	"NEWS ANCHOR:\nThe City of Clouds is hosting its 10th Annual Pet Festival,",
	"NEWS ANCHOR:\na day where all pet lovers including famous celebrities",
	"NEWS ANCHOR:\ncome together to celebrate their beloved pets.",
	"And then the idea struck me.\u0020That festival could hold the perfect business opportunity!",
	"Next stop,\u0020the City of Clouds!",
	
	//world six mid [128 - 134]
	"Mr Cocheman taught me that joint ventures was the key to growing a company.",
	"After weeks of preparation,\u0020I presented a unique and exciting business proposal to Mrs Elanor Rylus,",
	"the CEO of Dream Tower corporation.",
	"APHELIA:\nso,\u0020by partnering with Aphelia’s Pet Care, not only will DreamTower host the Annual Pet Festival",
	"APHELIA:\nbut also offer premium pet care services to all pet owners,",
	"APHELIA:\npromoting your brand as one of the leaders in the pet industry.",
	"Nailed it!,\u0020They loved the pitch, and wanted to see us in action before signing the deal!",
	
	//world six outro [135 - ]
	"We just\u0020needed to prove ourselves now. It's going to be a busy few weeks.",
	"Whilst our team worked away on preparing the festival,\u0020I received a call from one of our investors,",
	"who said they needed to pull out their funding due to some financial setbacks...",
	"This was a huge blow for us,\u0020as I was relying on that money to fund all the development costs!",
	"Without it,\u0020I won’t be able to pay all the staff\u0020nor can we even afford to continue running the festival!",
	"I was totally freaking out…\u0020This was NOT the kind of problem I needed right now!",
	"I started making fifty million phone calls in hopes of finding another investor.",
	"Life...\u0020why you do this?!",
	
	//final ending
	"As I looked down from the highest level of Dream Tower,",
	"I knew that all that hard work had finally paid off.",
	"Despite alot of set backs and politics, the festival ended up being a huge success!",
	"Mrs Rylus later handed us the partnership contract, where we finally signed the deal.",
	"A multi million dollar deal!",
	"Aphelia’s Pet Care is, now, an official partner of the Dream Tower corporation,",
	"providing pet services to all their high profile clientele!",
	"The sucky part is,now, I have to act as CEO,",
	"and I won’t have any more time to take care of people’s pets, myself.",
	"But I’ll make sure the brand lives up to the high standard it was built on!",
	"My family was right to call me naive before I started my business.",
	"Had I knew how hard it was,\u0020I might have never have gone through with it.",
	"But I'm glad I did...",
	"COCHEMAN:\nHere's a toast to Aphelia -\u0020the newest member to our Millionaire’s Club!",
	"APHELIA:\nMr Cocheman! And Mrs Rylus!",
	"APHELIA:\nI really want to thank you for supporting and believing in me!\u0020I could not have done it without your help!",
	"COCHEMAN:\nWell,\u0020kid,\u0020we only gave you the ideas,\u0020but it was your hard work and dedication that made it all happen.",
	"COCHEMAN:\nYou’ve really grown into a world class entreprenuer,",
	"COCHEMAN:\nand It was a great privilege to have been your business coach.",
	"APHELIA:\nAwww,\u0020thank you… .And,\u0020this is...?",
	"ELANOR:\nAphelia,\u0020let me introduce you to my son,\u0020Ethan.",
	"APHELIA:\nHello,\u0020nice to meet you.\u0020So,\u0020let me guess,\u0020you're a scientist?",
	"ETHAN:\nThe coat gave it away huh?!\u0020Yeh,\u0020I work for the World Health Organisation.",
	"ETHAN:\nBasically I try to find cures to deadly diseases.",
	"APHELIA:\nHang on,\u0020aren’t you the virologist that found a cure to that huge mega-virus thing not long ago!",
	"APHELIA:\nI saw you on TV!\u0020Can’t believe I’m meeting you!",
	"ETHAN:\nHehe,\u0020I’ve been seeing you a lot on TV,\u0020too!\u0020Your ads are on every day!",
	"ETHAN:\nYou’re probably way more famous than I am.\u0020Can I ...get you another drink?",
	"And so, that concludes the story of how I started my pet care business.",
	"At the same time,\u0020my love story was just about to begin but.... that's a story for another day."
};


    [Header("AssetBundle Section")]
    public AssetBundle asset;

    /// <summary>
    /// Asset names from the bundle; each one ending in "mp3" becomes the next entry of vo, in the
    /// order the bundle lists them.
    /// </summary>
    public string[] names;
    /// <summary>
    /// Voice clips of the current chapter indexed by voIndex, so clip 0 belongs to the chapter's
    /// first quote.
    /// </summary>
    public AudioClip[] vo;
    /// <summary>
    /// Sprite shown on the picture: "00" after loading, and in the final chapter "000" and then
    /// "0000" further in.
    /// </summary>
    public Sprite tex;

    public AudioSource voSrc;
    /// <summary>
    /// Counts quotes read in the current chapter from 0. SiftQuote raises it together with
    /// currentQuote, so it stays equal to currentQuote minus the chapter's first quote index.
    /// </summary>
    int voIndex;

    /// <summary>
    /// True from StartStory until HideStoryPanel. ResumePetCorp checks it so the menu sound does
    /// not come back if another chapter has started during its delay.
    /// </summary>
    bool storyRunning;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Clears the replay flag and chapter kind, then looks for an unseen mid chapter after a
        // short delay.
        replay = false;
        storyType = section.none;

        Invoke("CheckMidStory", 0.6f);

        SoundCheck();
    }

    void SoundCheck()
    {
        // A disabled AudioSource does not play, so the SoundMaster music setting silences the
        // story music and the sound-effect setting silences the voice lines.
        audia.enabled = SoundMaster.bgmOn;
        voSrc.enabled = SoundMaster.sfxOn;
    }


    /// <summary>
    /// Replay entry points: each starts a chapter by name and then sets replay, so HideStoryPanel
    /// skips the first-time follow-ups and the credits for that run.
    /// </summary>
    public void s1()
    {
        StartStory("suburb1");
        replay = true;
    }

    public void s2()
    {
        StartStory("suburb2");
        replay = true;
    }

    public void s3()
    {
        StartStory("suburb3");
        replay = true;
    }

    public void t1()
    {
        StartStory("tropica1");
        replay = true;
    }

    public void t2()
    {
        StartStory("tropica2");
        replay = true;
    }

    public void t3()
    {
        StartStory("tropica3");
        replay = true;
    }

    public void b1()
    {
        StartStory("bigcity1");
        replay = true;
    }

    public void b2()
    {
        StartStory("bigcity2");
        replay = true;
    }

    public void b3()
    {
        StartStory("bigcity3");
        replay = true;
    }

    public void r1()
    {
        StartStory("skyrose1");
        replay = true;
    }

    public void r2()
    {
        StartStory("skyrose2");
        replay = true;
    }

    public void r3()
    {
        StartStory("skyrose3");
        replay = true;
    }

    public void w1()
    {
        StartStory("winter1");
        replay = true;
    }

    public void w2()
    {
        StartStory("winter2");
        replay = true;
    }

    public void w3()
    {
        StartStory("winter3");
        replay = true;
    }

    public void d1()
    {
        StartStory("dream1");
        replay = true;
    }

    public void d2()
    {
        StartStory("dream2");
        replay = true;
    }

    public void d3()
    {
        StartStory("dream3");
        replay = true;
    }



    /// <summary>
    /// Starts at most one mid chapter per call. It picks the first of suburb2, tropica2, bigcity2,
    /// skyrose2, winter2 and dream2 whose unlock count (7, 19, 31, 43, 55, 67) is met and whose
    /// PlayerPrefs key is missing. The checks nest, so a later chapter is considered only when
    /// every earlier one has its key. For 20 levels, with "suburb2" stored and "tropica2" absent,
    /// tropica2 plays.
    /// </summary>
    void CheckMidStory()
    {
        // GetInt returns 0 when the key is absent, so with no saved progress no chapter starts.
        int levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked");

        if (levelsUnlocked >= 7)
        {
            if (!PlayerPrefs.HasKey("suburb2"))
            {
                // The key is written before the chapter starts, so the chapter counts as seen even
                // if it is left partway.
                PlayerPrefs.SetInt("suburb2", 1);
                // StartStory does not set replay and a replay clears it when it ends, so an
                // auto-started chapter keeps the first-time follow-ups in HideStoryPanel.
                StartStory("suburb2");
            }
            else if (levelsUnlocked >= 19)
            {
                if (!PlayerPrefs.HasKey("tropica2"))
                {
                    PlayerPrefs.SetInt("tropica2", 1);
                    StartStory("tropica2");
                }
                else if (levelsUnlocked >= 31)
                {
                    if (!PlayerPrefs.HasKey("bigcity2"))
                    {
                        PlayerPrefs.SetInt("bigcity2", 1);
                        StartStory("bigcity2");
                    }
                    else if (levelsUnlocked >= 43)
                    {
                        if (!PlayerPrefs.HasKey("skyrose2"))
                        {
                            PlayerPrefs.SetInt("skyrose2", 1);
                            StartStory("skyrose2");
                        }
                        else if (levelsUnlocked >= 55)
                        {
                            if (!PlayerPrefs.HasKey("winter2"))
                            {
                                PlayerPrefs.SetInt("winter2", 1);
                                StartStory("winter2");
                            }
                            else if (levelsUnlocked >= 67)
                            {
                                if (!PlayerPrefs.HasKey("dream2"))
                                {
                                    PlayerPrefs.SetInt("dream2", 1);
                                    StartStory("dream2");
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Loads the named chapter bundle from the Android application package through the WWW cache
    /// with version 0. It fills vo with the bundle's mp3 clips and tex with sprite "00", then
    /// schedules SwipePic. voIndex is reset first so voices start from the chapter's first clip.
    /// </summary>
    IEnumerator AssetLoad (string bundleName)
    {
        voIndex = 0;

        string platform = string.Empty;

        platform = "Android";

        WWW www = WWW.LoadFromCacheOrDownload("jar:file://" + Application.dataPath + "!/assets/Android/" + bundleName, 0);

        yield return www;

        // The bundle reference is taken before Dispose releases the WWW object.
        asset = www.assetBundle;
        www.Dispose();

        yield return null;


        int clipIndex = 0;

        names = asset.GetAllAssetNames();

        // The array has one slot fewer than the asset count. That holds every clip as long as the
        // bundle has at least one asset that is not an mp3; sprite "00" is loaded from the same
        // bundle below.
        vo = new AudioClip[names.Length - 1];

        foreach (string name in names)
        {
            if (name.Substring(name.Length - 3) == "mp3")
            {
                vo[clipIndex] = (AudioClip)asset.LoadAsset(name);

                clipIndex++;
            }
        }

        tex = (Sprite)asset.LoadAsset("00", typeof(Sprite));

        // The first picture swipes in once the chapter is loaded, however long that took.
        Invoke ("SwipePic", 0.4f);

        yield return null;
    }



    /// <summary>
    /// Shows the panel, starts loading, resets the per-chapter flags and maps the name to index and
    /// storyType. It then sets the music clip and quote range, silences other music and plays the
    /// story music from the start at volume 0.3. A name matching no case leaves index and storyType
    /// as the previous chapter set them.
    /// </summary>
    public void StartStory(string name)
    {
		storyPanel.gameObject.SetActive (true);
		storyPanelAnim.SetTrigger ("Show");

        // Loading finishes some frames later, so tex, vo and asset are not ready yet; AssetLoad
        // starts SwipePic only once they are.
        StartCoroutine("AssetLoad", name);
		
		// Cleared so this chapter's first PictureStopped starts the text reveal again.
		introed = false;
		ending = false;


		storyRunning = true;

		switch (name)
		{
            case "shopbuy":
                {
					index = 0;
                    storyType = section.shopBuy;
                    break;
                }

			case "suburb1":
				{
					index = 1;
					storyType = section.intro;
					break;
				}
			case "suburb2":
				{
					index = 2;
					storyType = section.mid;
					break;
				}
            case "suburb3":
                {
					index = 3;
                    storyType = section.outro;
                    break;
                }

			case "tropica1":
				{
                    index = 4;
                    storyType = section.intro;
					break;
				}
			case "tropica2":
				{
					index = 5;
					storyType = section.mid;
					break;
				}
			case "tropica3":
				{
					index = 6;
					storyType = section.outro;
					break;
				}

			case "bigcity1":
				{
					index = 7;
					storyType = section.intro;
					break;
				}
			case "bigcity2":
				{
					index = 8;
					storyType = section.mid;
					break;
				}
			case "bigcity3":
				{
					index = 9;
					storyType = section.outro;
					break;
				}

			case "skyrose1":
				{
					index = 10;
					storyType = section.intro;
					break;
				}
			case "skyrose2":
				{
					index = 11;
					storyType = section.mid;
					break;
				}
			case "skyrose3":
				{
					index = 12;
					storyType = section.outro;
					break;
				}

			case "winter1":
				{
					index = 13;
					storyType = section.intro;
					break;
				}
			case "winter2":
				{
					index = 14;
					storyType = section.mid;
					break;
				}
			case "winter3":
				{
					index = 15;
					storyType = section.outro;
					break;
				}

			case "dream1":
				{
					index = 16;
					storyType = section.intro;
					break;
				}
			case "dream2":
				{
					index = 17;
					storyType = section.mid;
					break;
				}
			case "dream3":
				{
					index = 18;
					storyType = section.outro;
					break;
				}

		}

		// Outro chapters use the outro track and all others use the intro track; the final chapter
		// then overrides this with FinalEnding.
		if (storyType == section.outro)
		{
			audia.clip = outro;
		}
		else
		{
			audia.clip = intro;
		}

		if (index == 18)
		{
			endingClip = Resources.Load<AudioClip>("FinalEnding");
			audia.clip = endingClip;
		}


		// For "tropica2", index 5 and storyLength (33, 11) give currentQuote 33 and quoteLength
		// 44.
		currentQuote = (int)storyLength [index].x;
		quoteLength = currentQuote + (int)storyLength [index].y;
		// Clears the previous chapter's picture, bar and text so nothing old shows while the
		// bundle loads.
		picture.sprite2D = null;
		pictureIndex = index;
        voProgressBar.value = 0;
		textbox.text = string.Empty;

        if (SoundMaster.me)
        {
		    SoundMaster.me.KillBGM ();
		    SoundMaster.me.KillWin ();
        }

		// The PetCorp menu sound is ducked only in world 0; HideStoryPanel schedules ResumePetCorp
		// under the same condition.
		if (LevelManager.instance.world == 0)
		{
			MenuSound.instance.DuckPetCorp ();
		}

		// Cancels a fade still pending from the previous chapter's HideStoryPanel, which would
		// otherwise fade out and stop the music started below.
		StopCoroutine ("KillBGM");


        audia.time = 0;
        audia.volume = 0.3f;
        audia.Play();
    }


	/// <summary>
	/// Triggers the picture animator's "NextPicture" transition and plays sound 20. It is called
	/// after loading and at the final chapter's picture changes.
	/// </summary>
	void SwipePic()
	{
		pictureAnim.SetTrigger ("NextPicture");


		if (SoundMaster.me)
        {
			SoundMaster.me.PlaySound (20);
        }
	}


	/// <summary>
	/// Puts tex on the picture unless the chapter is ending, in which case it clears the picture.
	/// In the final chapter, at voice 13 and 21, it first loads the next sprite by name, so the
	/// swipe lands on the new picture.
	/// </summary>
	public void NextPic ()
	{
		if (!ending)
		{
			picture.sprite2D = tex;


            if (SoundMaster.me)
            {
                SoundMaster.me.PlaySound(20);
            }



            if (index == 18)
            {
                if (voIndex == 13)
                {
                    tex = (Sprite)asset.LoadAsset("000", typeof(Sprite));
                    picture.sprite2D = tex;
                }

                if (voIndex == 21)
                {
                    tex = (Sprite)asset.LoadAsset("0000", typeof(Sprite));
                    picture.sprite2D = tex;
                }
            }
		}
		else
		{
			picture.sprite2D = null;
		}
	}


	/// <summary>
	/// The first call in a chapter starts RevealText. Once EndStory has set ending, it triggers
	/// Hide, turns off the text area and calls HideStoryPanel 0.55 seconds later.
	/// </summary>
	public void PictureStopped ()
	{
        if (!introed)
        {
            introed = true;

            StartCoroutine("RevealText");
        }


		if (ending)
		{
			storyPanelAnim.SetTrigger ("Hide");

			textArea.gameObject.SetActive (false);

			Invoke ("HideStoryPanel", 0.55f);
		}
	}


    /// <summary>
    /// Fades the text area in at three alpha units per second, about a third of a second, then
    /// types the chapter's first quote.
    /// </summary>
    IEnumerator RevealText()
    {
        textArea.alpha = 0;
        textArea.gameObject.SetActive(true);

        while (textArea.alpha < 1)
        {
            textArea.alpha += Time.deltaTime * 3;

            yield return null;
        }
        // The last step can overshoot 1, so alpha is set exactly.
        textArea.alpha = 1;



        StartCoroutine(AnimateText(story[currentQuote]));
    }



    /// <summary>
    /// Tap handler that advances only when a voice clip is assigned and the voice is at time 0 or
    /// past 0.6 seconds, so a tap just after a line starts does nothing.
    /// </summary>
    public void m_SiftQuote ()
    {
        if (voSrc.clip != null)
        {
            if (voSrc.time == 0 || voSrc.time > 0.6f)
            {
                SiftQuote();
            }
        }
    }

	/// <summary>
	/// Returns true when this call ended the chapter. A tap while typing does not advance. It calls
	/// AnimateText again on the same quote; that call finds txting set and clears it, and the
	/// running loop then shows its full line.
	/// </summary>
	public bool SiftQuote()
	{


		if (introed && !ending)
		{
			if (!txting)
			{
				// With (8, 6), the tap after quote 13 makes currentQuote 14, equal to quoteLength,
				// and the chapter ends.
				currentQuote++;

                voIndex++;

                // In the final chapter, voices 13 and 21 also swipe to a new picture.
                if (index == 18)
                {
                    if (voIndex == 13)
                    {
                        SwipePic();
                    }

                    if (voIndex == 21)
                    {
                        SwipePic();
                    }
                }
			}


			if (currentQuote >= quoteLength  && !txting)
			{
				EndStory ();

				return true;
			}
			else
			{
				StartCoroutine (AnimateText (story [currentQuote]));

				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Types one character per frame and starts the quote's voice with the first character, so a
	/// 40-character quote takes 40 frames. Called while typing is already under way, it only clears
	/// txting, which ends the running loop early with the full text shown.
	/// </summary>
	IEnumerator AnimateText(string strComplete)
	{
		if (!txting)
		{
			txting = true;

			int i = 0;
			typedText = string.Empty;


            // The tap hint stays hidden until VoTracking sees the voice stop.
            tapToContinue.enabled = false;

            PlayVO();


			while (i < strComplete.Length && txting)
			{
				typedText += strComplete[i++];
				textbox.text = typedText;

				yield return null;
			}

			textbox.text = strComplete;

			txting = false;
		}
		else
		{
			txting = false;
		}
	}


    /// <summary>
    /// Stops the previous line's voice and plays vo[voIndex]. When that slot holds no clip, nothing
    /// plays and VoTracking is not started.
    /// </summary>
    void PlayVO ()
    {
        voSrc.Stop();
        
        if (vo[voIndex] != null)
        {
            voSrc.clip = vo[voIndex];
            voSrc.Play();


            StartCoroutine("VoTracking");
        }
    }


    /// <summary>
    /// Each frame while the voice plays, sets the bar to elapsed time over clip length; 1.5 s into
    /// a 3 s clip gives 0.5. When playback stops, the tap hint reappears.
    /// </summary>
    IEnumerator VoTracking()
    {
        while (voSrc.isPlaying)
        {
            voProgressBar.value = voSrc.time / voSrc.clip.length;

            yield return null;
        }

        tapToContinue.enabled = true;
    }




    /// <summary>
    /// Marks the chapter as ending, swipes the picture out, reports progress to Analytix, turns
    /// turbo off and moves the music forward to a fixed point if it has not reached it yet.
    /// </summary>
    public void EndStory()
	{
		ending = true;

		pictureAnim.SetTrigger ("NextPicture");

        // Share of the chapter's voice lines reached, capped at 1. Ending after 3 of 8 lines gives
        // 0.375; ending through SiftQuote on the last line gives 8 of 8, so 1.
        float complete = (float) voIndex / storyLength[index].y;

        if (complete > 1)
        {
            complete = 1;
        }

        Analytix.VisualComic(index, complete);

	    if (turbo)
	    {
	        TurboOff();
	    }


        //fast forward audio

        if (index != 18)
        {
            // The seek only moves forward; music already past the point keeps playing where it is.
            // The final chapter uses a later point in its own clip.
            if (audia.time < 60.18f)
            {
                audia.time = 60.18f;
                audia.Play();
            }
        }
        else
        {
            if (audia.time < 227.74f)
            {
                audia.time = 227.74f;
                audia.Play();
            }
        }
    }



	/// <summary>
	/// Hides the panel, schedules the music fade, marks the story as stopped and resumes the world
	/// 0 menu sound after 3 seconds. It then runs the first-time follow-ups, unloads the bundle and
	/// clears replay.
	/// </summary>
	void HideStoryPanel()
	{
		storyPanel.gameObject.SetActive (false);


		// Normal chapters fade the music after KillBGM's own 3.3 second wait. The final chapter
		// waits 13 seconds first and, unless replaying, loads the credits at the same moment.
		if (index != 18)
		{
			StartCoroutine ("KillBGM");
		}
		else
		{
			//ending to last outro
			Invoke ("DelayKillBGM", 13);

            if (!replay)
            {
                Invoke("LoadCredits", 13);
            }
		}
        
        storyRunning = false;
		

		if (LevelManager.instance.world == 0)
		{
			Invoke ("ResumePetCorp", 3);
		}

        // Follow-ups run only when the chapter did not come from a replay button.
        if (!replay)
        {
			if (storyType == section.shopBuy)
			{
				ShopManager.instance.TutorialFinger ();
			}


			if (storyType == section.intro)
			{
				LevelManager.instance.levelButtonScript [LevelManager.instance.world].OnClick ();
			}


			if (storyType == section.outro)
			{
				WorldManager.instance.StartCoroutine ("FlashRightArrow");
				LevelManager.instance.StartCoroutine ("FlashExitButton");
			}
        }

        // Unload(true) also frees the loaded clips and sprites, so nothing may still point to vo
        // or tex after this. replay ends with its chapter.
        asset.Unload(true);
        replay = false;

        print("ASSET HAS BEEN UNLOADED");
	}


	void DelayKillBGM()
	{
		StartCoroutine ("KillBGM");
	}


    /// <summary>
    /// Starts the wave transition, plays the car sound, switches SoundMaster tracks and loads the
    /// "_Credits" scene 0.55 seconds later.
    /// </summary>
    void LoadCredits()
    {
        LevelManager.instance.wave.SetTrigger("waveOut");


        if (SoundMaster.me)
        { 
            SoundMaster.me.PlayCarEnter();
	        SoundMaster.me.SwitchTracks();
        }

        Invoke("CreditScene", 0.55f);
    }

    void CreditScene()
    {
        SceneManager.LoadScene("_Credits");
    }


	/// <summary>
	/// Does nothing if storyRunning shows that a new chapter started during the 3-second delay.
	/// </summary>
	void ResumePetCorp()
	{
		if (!storyRunning)
		{
			MenuSound.instance.PlayPetCorp ();
		}
	}


	/// <summary>
	/// Waits 3.3 seconds, resumes SoundMaster's background music and fades the story music by 0.5
	/// per second; from 0.3 that takes 0.6 seconds. It then stops the music and restores the
	/// starting volume for the next chapter. It is started and stopped by name so StartStory can
	/// cancel it.
	/// </summary>
	IEnumerator KillBGM ()
	{
        yield return new WaitForSeconds(3.3f);

        float startVolume = audia.volume;

        if (SoundMaster.me)
        {
            SoundMaster.me.ResumeBGM();
        }

        while (audia.volume > 0)
        {
            audia.volume -= Time.deltaTime / 2;

            yield return null;
        }

        audia.Stop();

        audia.volume = startVolume;
	}


    /// <summary>
    /// Sets both music and voice to pitch 1.5, which also speeds up playback, and shows "2x" with a
    /// green icon. It stays on across quotes until toggled or the chapter ends.
    /// </summary>
    void TurboOn()
    {
        print("TURBO ON");

        voSrc.pitch = audia.pitch = 1.5f;
        turbo = true;
        turboIcon.color = Color.green;
        turboUI.text = "2x";

		MenuSound.instance.Turbo ();

    }

    void TurboOff()
    {
        print("TURBO OFF");

        voSrc.pitch = audia.pitch = 1;
        turbo = false;
		turboIcon.color = Color.white;
        turboUI.text = "1x";
    }


	/// <summary>
	/// Public switch between normal and turbo speed.
	/// </summary>
	public void ToggleTurbo()
    {
        if (!turbo)
        {
            TurboOn();
        }
        else
        {
            TurboOff();
        }
    }



    public UILabel turboUI;
    public UI2DSprite turboIcon;

    /// <summary>
    /// Read by ToggleTurbo and EndStory; EndStory clears it through TurboOff, so the next chapter
    /// starts at normal pitch.
    /// </summary>
    bool turbo;



    /// <summary>
    /// Set by the replay buttons after StartStory, and cleared in Start and HideStoryPanel. While
    /// set, HideStoryPanel skips the tutorial finger, level button, exit flashes and credits.
    /// </summary>
    bool replay;
}
