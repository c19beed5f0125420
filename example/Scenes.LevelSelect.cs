// _LevelSelect: the level map (worlds 1 to 6 on pages of the grid, page 0 the business, page 7 the
// last), the HUD with petrol and cash, the pet shop, the gifts, the badges and the story panel;
// and the story bundles that StoryManager downloads.
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the level-select scene in code. It registers one story asset bundle per chapter,
        /// then creates objects and components by path through Obj and Add, and fills in the fields
        /// of ShopManager, LevelManager, WorldManager, AdMaster, GiftManager, StoryManager and the
        /// smaller scripts so that they point at one another. The static tables here (pet names,
        /// company levels, chapters, story replay buttons) are read by index in parallel with their
        /// partner arrays, so entries must be added or removed in step. Paths that should start
        /// hidden are gathered in startInactive while the scene is built, then passed to Obj with
        /// false in one pass just before Fill.
        /// </summary>
        public static readonly string[] dogNames = { "Labrador", "Beagle", "Poodle", "Corgi", "Husky", "Pug", "Dalmatian", "Shiba", "Collie", "Boxer", "Terrier", "Bulldog" };
        /// <summary>
        /// Items reads indexes 0 to 11 of this array, so it needs at least twelve names, like the
        /// dog and cat arrays.
        /// </summary>
        static readonly string[] birdNames = { "Canary", "Parrot", "Finch", "Cockatoo", "Budgie", "Macaw", "Lovebird", "Myna", "Robin", "Sparrow", "Toucan", "Owl" };
        /// <summary>
        /// These are the cat names; the same twelve-entry minimum applies.
        /// </summary>
        static readonly string[] catNames = { "Tabby", "Siamese", "Persian", "Bengal", "Sphynx", "Ragdoll", "Maine Coon", "Burmese", "Manx", "Calico", "Bombay", "Tuxedo" };

        // The company levels 0 to 12: the price of reaching each, its name, its revenue gift.
        public static readonly int[] shopCosts = { 0, 100, 300, 600, 1000, 1500, 2200, 3000, 4000, 5500, 7000, 9000, 12000 };
        /// <summary>
        /// There is one income per company level, parallel to shopCosts and shopNames; all three
        /// need thirteen entries because shopData reads indexes 0 to 12 of each.
        /// </summary>
        public static readonly int[] shopIncomes = { 0, 20, 40, 60, 100, 150, 200, 260, 330, 400, 500, 650, 800 };
        /// <summary>
        /// Each name sits at the same index as its cost and income. For example, index 3 gives "Pet
        /// Clinic", costing 100... no, costing 600 and paying 60.
        /// </summary>
        static readonly string[] shopNames = { "Land for Lease", "Home Office", "Small Studio", "Pet Clinic", "Pet Parlour", "Pet Hotel", "Pet Centre",
            "Pet Plaza", "Pet Tower", "Pet Corp", "Pet Empire", "Pet Group", "Dream Partner" };

        // The story chapters (StoryManager's names) and their line counts; replay buttons s1 to d3 with the level each needs.
        static readonly string[] chapters = { "shopbuy", "suburb1", "suburb2", "suburb3", "tropica1", "tropica2", "tropica3", "bigcity1", "bigcity2", "bigcity3",
            "skyrose1", "skyrose2", "skyrose3", "winter1", "winter2", "winter3", "dream1", "dream2", "dream3" };
        /// <summary>
        /// Each count belongs to the chapter at the same index; the nineteen entries must stay
        /// parallel to chapters. A count of n adds the voice clips vo01 to vo(n) to that chapter's
        /// bundle.
        /// </summary>
        static readonly int[] chapterLines = { 8, 6, 7, 4, 8, 11, 12, 8, 11, 8, 7, 6, 8, 8, 8, 8, 8, 7, 30 };
        /// <summary>
        /// These are the eighteen story replay buttons, parallel to comicLevels; shop.comics gets
        /// one entry per button.
        /// </summary>
        static readonly string[] comicButtons = { "s1", "s2", "s3", "t1", "t2", "t3", "b1", "b2", "b3", "r1", "r2", "r3", "w1", "w2", "w3", "d1", "d2", "d3" };
        /// <summary>
        /// This is the level required by the button at the same index. For example, "t1" at index 3
        /// needs level 13.
        /// </summary>
        static readonly int[] comicLevels = { 1, 7, 13, 13, 19, 25, 25, 31, 37, 37, 43, 49, 49, 55, 61, 61, 67, 73 };

        /// <summary>
        /// Wraps the first twelve names as unbought shop items, one per index; a shorter array
        /// would throw an index error.
        /// </summary>
        static ShopManager.Item[] Items(string[] names) { return Array(12, i => new ShopManager.Item { alias = names[i], bought = false }); }

        /// <summary>One bundle per chapter: the picture "00" (the last chapter also "000" and "0000") and a voice clip per line.</summary>
        static void StoryBundles()
        {
            // Builds one bundle per chapter, so a chapter added to chapters also needs a count in
            // chapterLines at the same index.
            for (int c = 0; c < chapters.Length; c++)
            {
                // The picture always comes first. For chapter 0 the list starts with
                // "assets/story/shopbuy/00.png".
                List<string> names = new List<string> { "assets/story/" + chapters[c] + "/00.png" };
                // Index 18 is the last chapter, "dream3", the only one with the two extra
                // pictures. The check is by position, so reordering or extending chapters means
                // updating this index.
                if (c == 18) names.AddRange(new[] { "assets/story/dream3/000.png", "assets/story/dream3/0000.png" });
                for (int i = 1; i <= chapterLines[c]; i++) names.Add("assets/story/" + chapters[c] + "/vo" + i.ToString("00") + ".mp3");
                // The bundle is registered under the bare chapter name, which is the key it is
                // looked up by.
                AssetBundle.Register(chapters[c], names.ToArray());
            }
        }

        /// <summary>
        /// Builds one business-page gift from its display name, storage key, cooldown in minutes,
        /// ready text and object path. The key becomes two names: "Food" gives "GiftFoodCount" and
        /// "GiftFoodTime". lockUI is a sibling of the root, path + "Lock" (for example
        /// ".../Gifts/FoodLock"), not a child of it.
        /// </summary>
        static GiftManager.Gift Gift(string name, string key, double minutes, string ready, string path)
        {
            GiftManager.Gift g = new GiftManager.Gift
            {
                giftName = name, giftCount_key = "Gift" + key + "Count", timeStamp_key = "Gift" + key + "Time", cooldownInMinutes = minutes, giftReadyTxt = ready,
                root = Obj(path), lockUI = Obj(path + "Lock"), button = Obj(path + "/Button"), blank = Add<UI2DSprite>(path + "/Blank"), label = Add<UILabel>(path + "/Label"),
            };
            // Gives the button a collider; NGUI delivers clicks only to objects that have one.
            Add<BoxCollider>(path + "/Button");
            return g;
        }

        /// <summary>
        /// Builds the whole scene in a fixed order. The story bundles come first, then the pages
        /// and badges, which the managers after them need. The HUD, sound, petrol, shop, business,
        /// gift, city and story setup follow. The hidden objects are switched off last, once
        /// everything is wired.
        /// </summary>
        static void LevelSelect()
        {
            // Registers all nineteen chapter bundles before any object exists.
            StoryBundles();
            MainCamera(20.5f);
            // Collects paths to be passed to Obj with false at the end, after every Add and Obj
            // call below has run on them.
            List<string> startInactive = new List<string>();
            const string grid = "UI/Grid";
            ShopManager shop = Add<ShopManager>("Managers/Shop");  // first, so its items are set up before LevelManager reports them

            // The pages: world i at x 445*i, each with its logo, island (LevelButton), ship, construct and level window.
            UICenterOnChild centre = Add<UICenterOnChild>(grid);
            // There are eight pages (0 to 7), each with an island. The 72 level slots are six
            // worlds times twelve levels.
            LevelButton[] islands = new LevelButton[8];
            LevelSelectButton[] levels = new LevelSelectButton[72];
            GameObject[] windows = new GameObject[8];
            for (int w = 0; w < 8; w++)
            {
                string page = grid + "/world" + w;
                // Pages sit 445 apart on x, so world 3 is at 1335. This spacing must match
                // slider.goalGrid below.
                Obj(page).At(445 * w, 0);
                Add<BoxCollider>(page);
                Obj(page + "/Logo");
                // Page 0 reads "Pet Corp", page 7 "Coming soon", and pages 1 to 6 "World 1" to
                // "World 6".
                Add<UILabel>(page + "/Sign").text = w == 0 ? "Pet Corp" : w == 7 ? "Coming soon" : "World " + w;
                // Only worlds 1 to 6 get a Construct animation. Pages 0 and 7 have none, which is
                // why exit.worldConstruct and wm.worldConstruct are null there.
                if (w >= 1 && w <= 6) Add<Animation>(page + "/Construct");
                windows[w] = Obj(page + "/Window");
                Add<Animator>(page + "/Window");
                // The same LevelButton goes into islands[w] and into lb.
                LevelButton lb = islands[w] = Add<LevelButton>(page + "/Island");
                lb.col = Add<BoxCollider>(page + "/Island");
                lb.parent = Add<BoxCollider>(page);
                // The island opens this page's window, and its Animator is the one added just
                // above.
                lb.levelSelect = windows[w];
                lb.anim = windows[w].GetComponent<Animator>();
                lb.Ship = Obj(page + "/Island/Ship");
                Add<AnimatedColor>(page + "/Island/Ship");
                // Every ship starts hidden, including those on pages 0 and 7, which are also
                // flagged dontShowShip.
                startInactive.Add(page + "/Island/Ship");
                lb.toggleObjects = new[] { Obj(page + "/Sign") };
                lb.dontShowShip = w == 0 || w == 7;
                ExitButton exit = lb.exit = Add<ExitButton>(page + "/Window/Exit");
                Add<BoxCollider>(page + "/Window/Exit");
                exit.worldPage = windows[w];
                // This is null on pages 0 and 7, matching the pages that have no Construct object.
                exit.worldConstruct = w >= 1 && w <= 6 ? Obj(page + "/Construct") : null;
                exit.levelButtonScript = lb;
                exit.parent = lb.parent;
                // Pages 0 and 7 stop here, so their windows get no level buttons and levels holds
                // only worlds 1 to 6.
                if (w < 1 || w > 6) continue;
                for (int k = 0; k < 12; k++)
                {
                    // Gives each level a number from 1 to 72. World 2 with k = 0 gives 13, and
                    // world 6 with k = 11 gives 72; the number is stored at levels[n - 1].
                    int n = (w - 1) * 12 + k + 1;
                    string b = page + "/Window/Lv" + n;
                    LevelSelectButton l = levels[n - 1] = Add<LevelSelectButton>(b);
                    // Lays the buttons out in a 4-column, 3-row grid with 100 units of spacing. k
                    // = 5 sits at column 1, row 1, which is (-50, 0); k = 11 sits at (150, -100).
                    Obj(b).At(-150 + (k % 4) * 100, 100 - (k / 4) * 100);
                    Add<BoxCollider>(b);
                    // Both level fields get the same 1-based number.
                    l.thisLevel = l.m_level = n;
                    l.m_text = Add<UILabel>(b + "/Label");
                    l.theLock = Add<UI2DSprite>(b + "/Lock");
                    l.baseSprite = Add<UI2DSprite>(b);
                    // Star0 to Star2 are the three star sprites of each button.
                    l.stars = Array(3, s => Add<UI2DSprite>(b + "/Star" + s));
                }
            }

            // The badges of worlds 1 to 6 and the congratulations panel they share.
            Animator congrats = Add<Animator>("UI/Congrats");
            Add<AnimatedAlpha>("UI/Congrats");
            // These four badge sprites start disabled and are shared by all six BadgeScripts
            // through dummyBadge.
            UI2DSprite[] dummy = Array(4, j => Add<UI2DSprite>("UI/Congrats/Badge" + j));
            foreach (UI2DSprite d in dummy) d.enabled = false;
            GameObject[] ranks = Array(4, j => Obj("UI/Congrats/Rank" + j));
            Add<UILabel>("UI/Congrats/Title").text = "Congratulations!";
            Obj("UI/BgCollider");
            Add<BoxCollider>("UI/BgCollider");
            // The array is indexed by world number, so slots 1 to 6 are filled in the loop and
            // slot 0 is filled after it.
            BadgeScript[] badges = new BadgeScript[7];
            for (int w = 1; w <= 6; w++)
            {
                string p = grid + "/world" + w + "/Badge";
                BadgeScript bs = badges[w] = Add<BadgeScript>(p);
                bs.type = "w" + w;
                bs.gratsPanel = congrats.gameObject;
                bs.BgCollider = Obj("UI/BgCollider");
                bs.badgeSocketSprite = Array(4, j => Add<UI2DSprite>(p + "/Socket" + j));
                bs.dummyBadge = dummy;
                // Each BadgeScript gets its own array, but the BadgeTitle objects come from the
                // same four paths for every world.
                bs.badgeTitle = Array(4, j => Add<UI2DSprite>("UI/Congrats/BadgeTitle" + j));
                bs.badgeRank = ranks;
                // Hands over the world's twelve buttons. World 3 gets levels[24] to levels[35],
                // which are levels 25 to 36.
                bs.levelSelectButtons = Array(12, k => levels[(w - 1) * 12 + k]);
                bs.starTracker = Add<UILabel>(p + "/Stars");
                bs.worldBadge = Array(4, j => Obj(p + "/World" + j));
                // Each socket and world badge, four of each per world, starts hidden along with
                // the star counter.
                for (int j = 0; j < 4; j++) startInactive.AddRange(new[] { p + "/Socket" + j, p + "/World" + j });
                startInactive.Add(p + "/Stars");
            }
            // Slot 0 reuses world 1's BadgeScript, so the seven-entry array handed to LevelManager
            // has no null entry.
            badges[0] = badges[1];
            ExitBadge exitBadge = Add<ExitBadge>("UI/Congrats/Continue");
            Add<BoxCollider>("UI/Congrats/Continue");
            exitBadge.continueButton = Obj("UI/Congrats/Continue");
            exitBadge.BgCollider = Obj("UI/BgCollider");
            // Maps index 0 to 5 onto worlds 1 to 6 (w + 1), skipping the shared slot 0.
            exitBadge.badgeScript = Array(6, w => badges[w + 1]);
            // The congratulations panel, its rank objects and the background collider all start
            // hidden.
            startInactive.AddRange(new[] { "UI/Congrats/Rank0", "UI/Congrats/Rank1", "UI/Congrats/Rank2", "UI/Congrats/Rank3", "UI/Congrats", "UI/BgCollider" });

            // LevelManager gets arrays indexed by page (0 to 7) for the logos, windows, island
            // colliders and islands, and the badge array indexed 0 to 6.
            LevelManager lm = Add<LevelManager>("Managers/Level");
            lm.levels = levels;
            lm.centerOnChildScript = centre;
            lm.theLogo = Array(8, w => Obj(grid + "/world" + w + "/Logo"));
            lm.levelSelect = windows;
            lm.badgeScript = badges;
            // The cast holds because every col was assigned a BoxCollider in the page loop.
            lm.levelSelectCol = Array(8, w => (BoxCollider)islands[w].col);
            lm.levelButtonScript = islands;
            lm.badgeCongrats = congrats;
            lm.wave = Add<Animator>("UI/Wave");
            lm.dynamicCloseButton = Obj("UI/DynamicClose");
            lm.islandFingerTut = Obj("UI/IslandFinger");
            lm.arrowHUD = Obj("UI/HUD/Arrow");
            startInactive.AddRange(new[] { "UI/DynamicClose", "UI/IslandFinger" });

            // WorldManager, the grid transform and both scroll fields all share the single
            // UICenterOnChild on the grid.
            WorldManager wm = Add<WorldManager>("Managers/World");
            wm.Grid = centre.transform;
            wm.centerer = wm.worldPanels = centre;
            wm.leftArrow = Add<UIButton>("UI/Arrows/Left");
            wm.rightArrow = Add<UIButton>("UI/Arrows/Right");
            wm.rightArrowFlash = Obj("UI/Arrows/Right/Flash");
            startInactive.Add("UI/Arrows/Right/Flash");
            wm.audio = Add<AudioSource>("Managers/World/City");
            wm.uiToggleScripts = Array(8, i => Add<UIToggle>("UI/Toggles/Page" + i));
            // Worlds 1 to 6 get their page's Construct animation; pages 0 and 7 get null, as in
            // the page loop.
            wm.worldConstruct = Array(8, i => i >= 1 && i <= 6 ? Add<Animation>(grid + "/world" + i + "/Construct") : null);
            // There is one flag per page, all starting false.
            wm.playedAnim = new bool[8];
            wm.world = Array(8, i => Obj(grid + "/world" + i).transform);
            wm.citySound = Clips("city_", 8);
            wm.petShopSound = Clips("petshop_", 3);
            WorldSlider slider = Add<WorldSlider>("UI/Camera");
            // The 445 here equals the page spacing used in the page loop; the two must change
            // together.
            slider.goalGrid = 445;
            slider.speed = 5;

            // The HUD: home (the business page), back to the menu, the shop, petrol, cash, the admin buttons.
            Add<Animator>("UI/HUD");
            Add<UIButton>("UI/HUD/Home");
            Add<BoxCollider>("UI/HUD/Home");
            Add<HomeButton>("UI/HUD/Back");
            Add<BoxCollider>("UI/HUD/Back");
            Add<UIButton>("UI/HUD/ShopButton");
            Add<BoxCollider>("UI/HUD/ShopButton");
            Add<UILabel>("UI/HUD/Petrol/Timer");
            Add<UI2DSprite>("UI/HUD/Petrol/Highlight");
            startInactive.Add("UI/HUD/Petrol/Highlight");
            // The unlock button gets the LevelManager; the whole Admin group starts hidden.
            Add<TurnOnLevels>("UI/HUD/Admin/Unlock").managerScript = lm;
            Add<BoxCollider>("UI/HUD/Admin/Unlock");
            startInactive.Add("UI/HUD/Admin");

            MenuSound ms = Add<MenuSound>("Managers/MenuSound");
            ms.audia = Add<AudioSource>("Managers/MenuSound/Sfx");
            ms.dynamo = Add<AudioSource>("Managers/MenuSound/Dynamo");
            ms.petCorp = Add<AudioSource>("Managers/MenuSound/PetCorp");
            // The company theme is a 120-second looping clip. It starts playing here at volume 0.
            ms.petCorp.clip = new AudioClip { name = "petcorp", length = 120 };
            ms.petCorp.loop = true;
            ms.petCorp.volume = 0;
            ms.petCorp.Play();
            ms.upgrader = Add<AudioSource>("Managers/MenuSound/Upgrader");
            ms.clip = Clips("menu_", 27);
            ms.dogSound = Clips("dog_", 12);
            ms.birdSound = Clips("bird_", 12);
            ms.catSound = Clips("cat_", 12);
            // petCorp is not in this group, only the three effect sources are.
            ms.allSFXSrc = new[] { ms.audia, ms.dynamo, ms.upgrader };

            // Petrol: the HUD counter, the petrol panel, the can that pops up, the ad error.
            AdMaster ad = Add<AdMaster>("Managers/Ads");
            ad.petrolPanel = Add<Animator>("UI/PetrolPanel");
            // This Animator is on the same "UI/HUD" path as the HUD Animator added earlier.
            ad.HUDPanel = Add<Animator>("UI/HUD");
            ad.shopPanel = Add<Animator>("UI/ShopPanel");
            // Drag is the only collider in this array.
            ad.dragColliders = new Collider[] { Add<BoxCollider>("UI/Drag") };
            ad.HomeButton = Add<UIButton>("UI/HUD/Home");
            ad.ShopButton = Add<UIButton>("UI/HUD/ShopButton");
            ad.petrolHUD = Add<TweenPosition>("UI/HUD/Petrol");
            ad.petrolUI = Add<UILabel>("UI/HUD/Petrol/Count");
            ad.petrolUI2 = Add<UILabel>("UI/PetrolPanel/Count");
            ad.petrolTimer = Add<UILabel>("UI/HUD/Petrol/Timer");
            ad.petrolButton = Obj("UI/PetrolPanel/Watch");
            Add<BoxCollider>("UI/PetrolPanel/Watch");
            ad.GreenPetrolButton = Obj("UI/PetrolPanel/Full");
            Add<BoxCollider>("UI/PetrolPanel/Full");
            ad.lowFuelDisplay = Obj("UI/PetrolPanel/LowFuel");
            Add<UILabel>("UI/PetrolPanel/LowFuel").text = "Low on petrol! Watch a video to fill up";
            ad.YellowPetrolButton = Add<UI2DSprite>("UI/PetrolPanel/Yellow");
            ad.jerry = Add<UI2DSprite>("UI/Jerry");
            ad.jerryAlpha = Add<AnimatedAlpha>("UI/Jerry");
            Add<Animator>("UI/Jerry");
            ad.petrolCollider = Add<BoxCollider>("UI/HUD/Petrol");
            ad.ErrorAdPanel = Add<Animator>("UI/AdError");
            Add<UILabel>("UI/AdError/Label").text = "No video available right now";
            // The petrol panel, its Full button, the ad error and the shop panel all start hidden.
            startInactive.AddRange(new[] { "UI/PetrolPanel/Full", "UI/PetrolPanel", "UI/AdError", "UI/ShopPanel" });

            // The shop panel: dogs, birds and cats, each with its buy buttons, error, lock and pet-ad button.
            const string pets = "UI/ShopPanel/Pets";
            // The food names are numbered 0 to 11 ("Meat 0" to "Meat 11"). The pets take the
            // twelve names from the tables above.
            shop.foodItems = new ShopManager.FoodItem
            {
                dogItems = Items(Array(12, i => "Meat " + i)), birdItems = Items(Array(12, i => "Grain " + i)), catItems = Items(Array(12, i => "Fish " + i)),
                dogPet = Items(dogNames), birdPet = Items(birdNames), catPet = Items(catNames),
            };
            // The one centring component on the pets root serves as both of the shop's scroll
            // fields and as petCentre.
            UICenterOnChild petCentre = shop.shopHoriScrollView = shop.PetPanelUICenter = Add<UICenterOnChild>(pets);
            // The leading digit orders the panels. Substring(1) strips it, so "1Bird" gives the
            // title "Birds" and the label "Free Bird!".
            string[] kinds = { "0Dog", "1Bird", "2Cat" };
            ShopManager.petInfo[][] infos = new ShopManager.petInfo[3][];
            for (int t = 0; t < 3; t++)
            {
                string kp = pets + "/" + kinds[t];
                // The three kind panels sit 600 apart on x.
                Obj(kp).At(600 * t, 0);
                Add<UILabel>(kp + "/Title").text = kinds[t].Substring(1) + "s";
                Add<BoxCollider>(kp + "/Buy");
                Add<BoxCollider>(kp + "/BuyFree");
                Add<UILabel>(kp + "/BuyFree/Label").text = "Free " + kinds[t].Substring(1) + "!";
                Add<UILabel>(kp + "/Error").text = "Not enough cash!";
                Add<UILabel>(kp + "/Complete").text = "All " + kinds[t].Substring(1) + "s taken care of!";
                // Birds read "Opens at level 14"; dogs and cats read "Opens at level 26". Only the
                // bird and cat lock objects are later handed to the shop.
                Add<UILabel>(kp + "/Lock").text = t == 1 ? "Opens at level 14" : "Opens at level 26";
                Add<BoxCollider>(kp + "/Ad");
                Obj(kp + "/Ad/Cooldown");
                startInactive.AddRange(new[] { kp + "/BuyFree", kp + "/Error", kp + "/Complete", kp + "/Lock", kp + "/Ad/Cooldown" });
                // The cast takes t as the enum's numeric value, so the enum's first three values
                // must follow the same order as kinds.
                PetSound.pet kind = (PetSound.pet)t;
                infos[t] = Array(12, i =>
                {
                    string pp = kp + "/Pet" + i;
                    // Places the pets four to a row, 120 apart, with rows going down. Pet 6 sits
                    // at (240, -120).
                    Obj(pp).At((i % 4) * 120, -(i / 4) * 120);
                    PetSound ps = Add<PetSound>(pp + "/Active");
                    ps.type = kind;
                    ps.index = i;
                    ps.tw = Add<TweenScale>(pp + "/Active");
                    ps.spr = Add<UI2DSprite>(pp + "/Active");
                    ps.col = Add<BoxCollider>(pp + "/Active");
                    // Draws the pet sprite at depth 7 among the panel's widgets.
                    ps.spr.depth = 7;
                    startInactive.Add(pp + "/Locked");
                    // The root, Active and Locked boxes and labels of each slot become one
                    // petInfo. Locked starts hidden.
                    return new ShopManager.petInfo { root = Obj(pp), activeBox = Obj(pp + "/Active"), lockedBox = Obj(pp + "/Locked"), petName = Add<UILabel>(pp + "/Name"), costUI = Add<UILabel>(pp + "/Cost") };
                });
                BuyButton bb = Add<BuyButton>(kp + "/Confirm/Button");
                bb.category = BuyButton.group.pet;
                // Offsets the kind into the subgroup enum: dog 3, bird 4, cat 5.
                bb.subCat = (BuyButton.subGroup)(3 + t);
                Add<UIToggle>(kp + "/Confirm");
                Add<UILabel>(kp + "/Confirm/Error").text = "Not enough cash!";
                startInactive.AddRange(new[] { kp + "/Confirm/Button", kp + "/Confirm/Error" });
            }
            // The infos are indexed like kinds, so 0 is dog, 1 is bird and 2 is cat.
            shop.dogPet = infos[0];
            shop.birdPet = infos[1];
            shop.catPet = infos[2];
            shop.petPanels = Array(3, t => Obj(pets + "/" + kinds[t]).transform);
            shop.payRateUI = Add<UILabel>("UI/ShopPanel/PayRate");
            shop.dogPetErrorPopup = Obj(pets + "/0Dog/Error");
            shop.birdPetErrorPopup = Obj(pets + "/1Bird/Error");
            shop.catPetErrorPopup = Obj(pets + "/2Cat/Error");
            shop.dogComplete = Obj(pets + "/0Dog/Complete");
            shop.birdComplete = Obj(pets + "/1Bird/Complete");
            shop.catComplete = Obj(pets + "/2Cat/Complete");
            shop.dogButton = Obj(pets + "/0Dog/Buy");
            shop.dogButtonFree = Obj(pets + "/0Dog/BuyFree");
            shop.birdButton = Obj(pets + "/1Bird/Buy");
            shop.birdButtonFree = Obj(pets + "/1Bird/BuyFree");
            shop.catButton = Obj(pets + "/2Cat/Buy");
            shop.catButtonFree = Obj(pets + "/2Cat/BuyFree");
            shop.dogPetCostLabel = Add<UILabel>(pets + "/0Dog/Buy/Cost");
            shop.birdPetCostLabel = Add<UILabel>(pets + "/1Bird/Buy/Cost");
            shop.catPetCostLabel = Add<UILabel>(pets + "/2Cat/Buy/Cost");
            shop.birdPetLock = Obj(pets + "/1Bird/Lock");
            shop.catPetLock = Obj(pets + "/2Cat/Lock");
            shop.petPanelCheckMark = Array(3, t => Add<UIToggle>("UI/ShopPanel/Marks/" + t));
            // Each kind's Ad button, cooldown object and timer go to AdMaster in the same dog,
            // bird, cat order.
            ad.petAdButtons = Array(3, t => Add<UIButton>(pets + "/" + kinds[t] + "/Ad"));
            ad.petAdCooldownObj = Array(3, t => Obj(pets + "/" + kinds[t] + "/Ad/Cooldown"));
            ad.petAdTimerUI = Array(3, t => Add<UILabel>(pets + "/" + kinds[t] + "/Ad/Cooldown/Timer"));

            // HUD cash, the coins that fly to it.
            shop.mainCashUI = Add<UILabel>("UI/HUD/Cash/Label");
            shop.cashHighlightRed = Obj("UI/HUD/Cash/Red");
            shop.cashHighlightGreen = Obj("UI/HUD/Cash/Green");
            shop.coinHud = Add<TweenPosition>("UI/HUD/Cash");
            shop.phoenixRoot = Obj("UI/Coins");
            shop.phoenixParticle = Add<ParticleSystem>("UI/Coins");
            // Each of the twenty flying coins carries a TweenTransform, and all twenty start
            // hidden.
            shop.phoenixCoins = Array(20, i => Add<TweenTransform>("UI/Coins/Coin" + i).gameObject);
            for (int i = 0; i < 20; i++) startInactive.Add("UI/Coins/Coin" + i);
            startInactive.AddRange(new[] { "UI/HUD/Cash/Red", "UI/HUD/Cash/Green" });
            shop.homeButtonHighlight = Add<UI2DSprite>("UI/HUD/Home/Highlight");
            // The home highlight starts with its sprite disabled rather than its object hidden.
            shop.homeButtonHighlight.enabled = false;

            // The business page (world 0): the building, the upgrade button, the gifts, the city; its window is the office.
            const string biz = grid + "/world0";
            const string office = biz + "/Window/Company";
            // Builds the thirteen company levels from the three parallel tables. Level 3 has cost
            // 600, name "Pet Clinic" and income 60.
            shop.shopData = Array(13, i => new ShopManager.sData { cost = shopCosts[i], name = shopNames[i], income = shopIncomes[i] });
            shop.shopSprite = Add<UI2DSprite>(biz + "/Building");
            shop.building = Add<Animator>(biz + "/Building");
            shop.upgradeParti = Add<ParticleSystem>(biz + "/Building/Sparkle");
            shop.shipSprite = Add<UI2DSprite>(biz + "/Ship");
            shop.landForLease = Obj(biz + "/LandForLease");
            Add<UILabel>(biz + "/LandForLease").text = "Land for lease";
            shop.shopLock = Obj(biz + "/ShopLock");
            shop.upgradeButton = Add<UIButton>(biz + "/Upgrade");
            Add<Wingwing>(biz + "/Upgrade").glow = Add<UI2DSprite>(biz + "/Upgrade/Glow");
            Add<BoxCollider>(biz + "/Upgrade");
            Add<UILabel>(biz + "/Upgrade/Upgrade").text = "Upgrade";
            Add<UI2DSprite>(biz + "/Upgrade/BlueButton");
            shop.shopCostUI = Add<UILabel>(biz + "/Upgrade/Cost");
            shop.companyLevelUI = Add<UILabel>(biz + "/Upgrade/Next");
            shop.upgradeError = Obj(biz + "/Upgrade/Error");
            Add<UILabel>(biz + "/Upgrade/Error").text = "Not enough cash!";
            shop.handFinger = Obj(biz + "/Finger").transform;
            // Creates four tutorial points at x = -150, -50, 50 and 150, all at y = -80.
            shop.tutorialNode = Array(4, i => Obj(biz + "/Node" + i).At(-150 + 100 * i, -80).transform);
            // The shop uses page 0's island collider, the one created in the page loop.
            shop.shopCol = islands[0].col;
            // The lease sign, shop lock, upgrade error and finger all start hidden.
            startInactive.AddRange(new[] { biz + "/LandForLease", biz + "/ShopLock", biz + "/Upgrade/Error", biz + "/Finger" });
            shop.CompanyPanelUICenter = Add<UICenterOnChild>(office);
            string[] bizNames = { "0Business", "1Food", "2Pets", "3Story" };
            // The four office tabs sit 500 apart on x, named with the same digit-prefix scheme as
            // the pet kinds.
            shop.bizPanels = Array(4, i => Obj(office + "/" + bizNames[i]).At(500 * i, 0).transform);
            shop.checkMark = Array(4, i => Add<UIToggle>(biz + "/Window/Marks/" + i));
            // Stacks one bar per company level, 10 apart, so Level12 ends up at y = 120. The bar
            // sprite is added directly to the positioned object.
            shop.bizLevel = Array(13, i => new ShopManager.biz
            {
                bar = Obj(office + "/0Business/Level" + i).At(0, 10 * i).AddComponent<UI2DSprite>(),
                fill = Add<UI2DSprite>(office + "/0Business/Level" + i + "/Fill"),
                name = Add<UILabel>(office + "/0Business/Level" + i + "/Name"),
            });
            shop.apheliaHead = Add<UI2DSprite>(office + "/0Business/Head");
            shop.green = Color.green;
            shop.gray = Color.gray;
            shop.dogFoodIcon = Array(12, i => Add<UI2DSprite>(office + "/1Food/Dog" + i));
            shop.birdFoodIcon = Array(12, i => Add<UI2DSprite>(office + "/1Food/Bird" + i));
            shop.catFoodIcon = Array(12, i => Add<UI2DSprite>(office + "/1Food/Cat" + i));
            shop.meatCountUI = Add<UILabel>(office + "/1Food/MeatCount");
            shop.vegeCountUI = Add<UILabel>(office + "/1Food/GrainCount");
            shop.fishCountUI = Add<UILabel>(office + "/1Food/FishCount");
            shop.dogPetCountUI = Add<UILabel>(office + "/2Pets/DogCount");
            shop.birdPetCountUI = Add<UILabel>(office + "/2Pets/BirdCount");
            shop.catPetCountUI = Add<UILabel>(office + "/2Pets/CatCount");
            // Creates one replay entry per button, with the required level from comicLevels; "b1"
            // needs 25.
            shop.comics = Array(comicButtons.Length, i => new ShopManager.comic
            {
                levelReq = comicLevels[i], button = Add<UIButton>(office + "/3Story/" + comicButtons[i]), collider = Add<BoxCollider>(office + "/3Story/" + comicButtons[i]),
            });
            // Every replay button starts with its collider off and is shown in the disabled state,
            // whatever the player's level.
            foreach (ShopManager.comic c in shop.comics) { c.collider.enabled = false; c.button.SetState(UIButtonColor.State.Disabled, true); }
            shop.dogFoodSprites = Sprites("meat_", 12);
            shop.birdFoodSprites = Sprites("grain_", 12);
            shop.catFoodSprites = Sprites("fish_", 12);
            // The same material object is given to VehicleManager below.
            shop.vehicleMat = new Material { name = "Vehicles" };
            VehicleManager vm = Add<VehicleManager>("Managers/Vehicles");
            vm.vehicleNames = new List<string> { "Scooter", "Van", "Truck" };
            // The three vehicle sprites are copied into a list in the same order as the three
            // names.
            vm.vehicleSprites = new List<Sprite>(Sprites("vehicle_", 3));
            vm.myMat = shop.vehicleMat;

            // The pet chat: client, reply, the pet revealed; then the pay rise.
            const string chat = "UI/PetChat";
            // The panel fade and the click-catching collider both sit on the chat root.
            shop.purchasePetPanel = Add<TweenAlpha>(chat);
            shop.mrBlue = Add<BoxCollider>(chat);
            shop.incomingMsg = Add<UILabel>(chat + "/Incoming");
            shop.incomingMsg.text = "Incoming message...";
            shop.chatSuperNode = Add<TweenPosition>(chat + "/Chat");
            // The four chat points are stacked 150 apart going up.
            shop.chatNodes = Array(4, i => Obj(chat + "/Node" + i).At(0, 150 * i).transform);
            // There are three client colours: cyan, magenta and yellow.
            shop.clientColor = new[] { new Color(0, 1, 1), new Color(1, 0, 1), Color.yellow };
            // Only the chat's position tween is listed among the tweeners.
            shop.allTweeners = new UITweener[] { shop.chatSuperNode };
            shop.clientFrame = Add<UI2DSprite>(chat + "/Chat/Client");
            shop.clientSpeechBubble = Add<UI2DSprite>(chat + "/Chat/Client/Bubble");
            shop.clientAvatar = Add<UI2DSprite>(chat + "/Chat/Client/Avatar");
            shop.clientSpeech = Add<UILabel>(chat + "/Chat/Client/Speech");
            shop.clientName = Add<UILabel>(chat + "/Chat/Client/Name");
            shop.apheliaFrame = Obj(chat + "/Chat/Aphelia");
            shop.apheliasReply = Add<UILabel>(chat + "/Chat/Aphelia/Reply");
            shop.petReveal = Obj(chat + "/Chat/Reveal");
            Add<QuickyCode>(chat + "/Chat/Reveal");
            Add<ParticleSystem>(chat + "/Chat/Reveal/petParticle");
            Add<ParticleSystem>(chat + "/Chat/Reveal/SunRay");
            shop.petSprite = Add<UI2DSprite>(chat + "/Chat/Reveal/Pet");
            shop.petShadow = Add<UI2DSprite>(chat + "/Chat/Reveal/Shadow");
            shop.petNameLabel = Add<UILabel>(chat + "/Chat/Reveal/Name");
            // The chat root is hidden along with its client, reply and reveal children.
            startInactive.AddRange(new[] { chat + "/Chat/Client", chat + "/Chat/Aphelia", chat + "/Chat/Reveal", chat });
            shop.payrisePanel = Add<UIPanel>("UI/PayRise");
            Add<TweenAlpha>("UI/PayRise");
            shop.coinValue = Array(3, i => Add<UILabel>("UI/PayRise/Coin" + i));
            // Each of the three coin labels gets its own TweenScale.
            foreach (UILabel l in shop.coinValue) l.gameObject.AddComponent<TweenScale>();
            shop.maxValue = Add<UILabel>("UI/PayRise/Max");
            Add<TweenScale>("UI/PayRise/Max");
            Add<UILabel>("UI/PayRise/Title").text = "Pay rise!";
            shop.yellow = Color.yellow;
            shop.plus5 = Obj("UI/PayRise/Plus5");
            Add<TweenAlpha>("UI/PayRise/Plus5");
            Add<TweenPosition>("UI/PayRise/Plus5");
            Add<UILabel>("UI/PayRise/Plus5/Label").text = "+$5";
            // The "+$5" badge and the whole pay-rise panel start hidden.
            startInactive.AddRange(new[] { "UI/PayRise/Plus5", "UI/PayRise" });

            // What a gift or a purchase shows, with the button that closes it.
            shop.purchasePanel = Add<AnimatedAlpha>("UI/Purchase");
            Add<TweenPosition>("UI/Purchase/ButtonPanel");
            MyCustomButton endPurchase = Add<MyCustomButton>("UI/Purchase/ButtonPanel/Close");
            Add<BoxCollider>("UI/Purchase/ButtonPanel/Close");
            // The close button's function selects the end-of-purchase action.
            endPurchase.Function = MyCustomButton.function.endPurchase;
            shop.purchaseSprite = Add<UI2DSprite>("UI/Purchase/Sprite");
            shop.purchaseShadow = Add<UI2DSprite>("UI/Purchase/Shadow");
            shop.purchaseLabel = Add<UILabel>("UI/Purchase/Label");
            shop.mrWhite = Add<AnimatedAlpha>("UI/Purchase/MrWhite");
            // The purchase panel starts hidden.
            startInactive.Add("UI/Purchase");
            Add<PetManager>("Managers/Pets");

            // The gifts: the box that pops up, the food and coin sacks, the four gifts of the business page, raising capital.
            GiftManager gm = Add<GiftManager>("Managers/Gift");
            gm.mrBlack = Add<TweenAlpha>("UI/Gift/MrBlack");
            gm.giftBox = Obj("UI/Gift/Box");
            Add<TweenTransform>("UI/Gift/Box/GiftBox");
            gm.sunBurst = Add<TweenAlpha>("UI/Gift/Box/SunBurst");
            gm.ribbon = Add<TweenAlpha>("UI/Gift/Box/Ribbon");
            gm.buttonPanel = Add<UI2DSprite>("UI/Gift/Box/ButtonPanel");
            MyCustomButton endGift = Add<MyCustomButton>("UI/Gift/Box/Button");
            Add<BoxCollider>("UI/Gift/Box/Button");
            // This button ends the gift and is given the GiftManager directly.
            endGift.Function = MyCustomButton.function.endGift;
            endGift.giftManager = gm;
            gm.buttonScale1 = Add<TweenScale>("UI/Gift/Box/Button");
            Add<UILabel>("UI/Gift/Box/Label").text = "A gift for you!";
            gm.parti = Add<ParticleSystem>("UI/Gift/Particles");
            gm.giftBoxPopup = Obj("UI/GiftPopup");
            Add<QuickyCode>("UI/GiftPopup");
            // The two gift icons start with their sprites disabled.
            Add<UI2DSprite>("UI/GiftPopup/GiftIcon/FoodBag").enabled = false;
            Add<UI2DSprite>("UI/GiftPopup/GiftIcon/CoinSack").enabled = false;
            Add<UI2DSprite>("UI/GiftPopup/MrBlack");
            Add<AnimatedAlpha>("UI/GiftPopup/MissWhite");
            gm.shopButton = Add<Animator>("UI/HUD/ShopButton");
            gm.shopButtonYellow = Add<UI2DSprite>("UI/HUD/ShopButton/Yellow");
            gm.shopButtonYellow.enabled = false;
            gm.tryArrow = Add<AnimatedAlpha>("UI/HUD/ShopButton/Arrow");
            gm.haxToggle = Obj("UI/HUD/Admin");
            // The cooldowns are 60, 90, 180 and 360 minutes. The revenue gift's key is "Coin", so
            // it is stored as "GiftCoinCount" and "GiftCoinTime" although its path says "Revenue".
            gm.food = Gift("Food Gift", "Food", 60, "COLLECT!", biz + "/Gifts/Food");
            gm.revenue = Gift("Revenue Gift", "Coin", 90, "COLLECT!", biz + "/Gifts/Revenue");
            gm.capital = Gift("Capital Gift", "Capital", 180, "RAISE!", biz + "/Gifts/Capital");
            gm.twoX = Gift("2x Gift", "TwoX", 360, "ACTIVATE!", biz + "/Gifts/TwoX");
            // Each gift's root and Button start hidden; the sibling Lock objects are not in the
            // list.
            foreach (string g in new[] { "Food", "Revenue", "Capital", "TwoX" }) startInactive.AddRange(new[] { biz + "/Gifts/" + g + "/Button", biz + "/Gifts/" + g });
            gm.shopLightning = Obj(biz + "/Lightning");
            gm.twoXTimer = Add<UILabel>(biz + "/Lightning/Timer");
            gm.capitalPanel = Obj("UI/Capital");
            Add<TweenAlpha>("UI/Capital");
            Add<UIPanel>("UI/Capital");
            Add<BoxCollider>("UI/Capital/MrWhite");
            // Builds four stacks of twenty coins each, tinted dark grey, each coin with its own
            // TweenScale.
            UI2DSprite[][] stacks = Array(4, s => Array(20, n =>
            {
                UI2DSprite coin = Add<UI2DSprite>("UI/Capital/Stack" + s + "/Coin" + n);
                coin.gameObject.AddComponent<TweenScale>();
                coin.color = new Color(0.2f, 0.2f, 0.2f);
                return coin;
            }));
            // Stack 0 to stack 3 map to coin groups 1 to 4.
            gm.coinGroup1 = stacks[0];
            gm.coinGroup2 = stacks[1];
            gm.coinGroup3 = stacks[2];
            gm.coinGroup4 = stacks[3];
            gm.capitalTitleLabel = Add<UILabel>("UI/Capital/Title");
            gm.capitalTitleLabel.text = "Capital raised!";
            gm.capitalLabel = Add<UILabel>("UI/Capital/Amount");
            gm.colors = new[] { Color.yellow, Color.green, Color.white };
            // The gift box, popups, shop-button arrow, lightning and capital panel all start
            // hidden.
            startInactive.AddRange(new[] { "UI/Gift/MrBlack", "UI/Gift/Box", "UI/Gift/Particles", "UI/GiftPopup/MissWhite", "UI/GiftPopup",
                "UI/HUD/ShopButton/Arrow", biz + "/Lightning", "UI/Capital" });

            // The city of the business page: walkers, cars and clouds between two nodes.
            CivilianManager cm = Add<CivilianManager>(biz + "/City");
            // The walkers and cars move between two nodes at x = -0.5 and x = 0.5.
            cm.nodeLeft = Obj(biz + "/City/Left").At(-0.5f, 0).transform;
            cm.nodeRight = Obj(biz + "/City/Right").At(0.5f, 0).transform;
            cm.civColor = new[] { Color.white, new Color(0, 1, 1), new Color(1, 0, 1) };
            cm.carColor = new[] { Color.red, Color.blue, Color.white };
            // There are twenty-four car sprites and four cloud sprites.
            cm.carType = Sprites("car_", 24);
            cm.cloudType = Sprites("cloud_", 4);
            // Twenty-eight walkers, each with a sprite renderer and Animator, all start hidden.
            cm.civs = Array(28, i =>
            {
                Civilian c = Add<Civilian>(biz + "/City/Civ" + i);
                c.rend = Add<SpriteRenderer>(biz + "/City/Civ" + i);
                c.anim = Add<Animator>(biz + "/City/Civ" + i);
                startInactive.Add(biz + "/City/Civ" + i);
                return c.gameObject;
            });
            // Fifteen cars, each with a sprite renderer, all start hidden.
            cm.cars = Array(15, i =>
            {
                CivilianCar c = Add<CivilianCar>(biz + "/City/Car" + i);
                c.rend = Add<SpriteRenderer>(biz + "/City/Car" + i);
                startInactive.Add(biz + "/City/Car" + i);
                return c.gameObject;
            });
            // The five clouds are not added to startInactive, so they keep their initial state.
            for (int i = 0; i < 5; i++)
            {
                Add<ShopCloud>(biz + "/City/Cloud" + i);
                Add<SpriteRenderer>(biz + "/City/Cloud" + i);
            }

            // The story panel: picture (its clip's events reach PictureChange), the typed text, the voice and its progress, turbo.
            const string story = "UI/Story";
            StoryManager sm = Add<StoryManager>(story);
            sm.storyPanel = Add<UIPanel>(story + "/Panel");
            sm.storyPanelAnim = Add<Animator>(story + "/Panel");
            sm.picture = Add<UI2DSprite>(story + "/Panel/Picture");
            sm.pictureAnim = Add<Animator>(story + "/Panel/Picture");
            Add<PictureChange>(story + "/Panel/Picture");
            sm.textArea = Add<AnimatedAlpha>(story + "/Panel/TextArea");
            sm.textbox = Add<UILabel>(story + "/Panel/TextArea/Text");
            sm.tapToContinue = Add<UILabel>(story + "/Panel/TextArea/Tap");
            sm.tapToContinue.text = "Tap to continue";
            sm.voProgressBar = Add<UIProgressBar>(story + "/Panel/Progress");
            sm.turboIcon = Add<UI2DSprite>(story + "/Panel/Turbo");
            sm.turboUI = Add<UILabel>(story + "/Panel/Turbo/Label");
            // The speed label starts at "1x".
            sm.turboUI.text = "1x";
            Add<StoryTapper>(story + "/Panel/Tapper");
            // The tapper's collider lets the panel receive taps.
            Add<BoxCollider>(story + "/Panel/Tapper");
            sm.audia = Add<AudioSource>(story + "/Music");
            sm.voSrc = Add<AudioSource>(story + "/Voice");
            // The intro and outro are 90-second clips, kept apart from the music source they play
            // on.
            sm.intro = new AudioClip { name = "story_intro", length = 90 };
            sm.outro = new AudioClip { name = "story_outro", length = 90 };
            // The story panel and its text area start hidden.
            startInactive.AddRange(new[] { story + "/Panel/TextArea", story + "/Panel" });

            Add<Analytix>("Managers/Analytics");

            // Runs after everything above, so every listed object has already been created and
            // wired. Each path is passed to Obj with false.
            foreach (string p in startInactive) Obj(p, false);
            // Fill runs last, after the inactive pass.
            Fill();
        }
    }
}
