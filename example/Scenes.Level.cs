// The level scenes Lv1 to Lv72 and the prefabs they load: the pets (Pets/dog_00 ...) and the food.
// Every level has the dispenser, the line drawer, the win panel with its pause menu, the food
// sprites and the pets (a dog always, a bird from level 13, a cat from level 25); the tutorials
// sit on levels 1 to 4 and 6, and the level pieces are spread over the levels by a fixed rule.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Set by Prefabs, and Level copies it into the dispenser's m_sugar. If it is still null
        /// when a level is built, Fill gives m_sugar an empty inactive child instead.
        /// </summary>
        static GameObject food;
        /// <summary>An object that starts inactive.</summary>
        static GameObject Off(string path)
        {
            return Obj(path, false);
        }

        /// <summary>
        /// The order of steps matters. Tutorials looks up Pets/Dog, the Dispenser and
        /// UI/Specials/Arrow, so the pets and WinPanelAndMenu are built before it, and Fill runs
        /// last.
        /// </summary>
        static void Level(int level)
        {
            MainCamera(20.5f);

            // The dispenser: a tap opens it (collider), food drops from its spawn point, its mouth checks for clogs.
            SugarMaker sm = Add<SugarMaker>("Dispenser");
            sm.transform.localPosition = new Vector3(0, 15, 0);
            // Local position (0, 15, 0) and a uniform scale on all three axes.
            sm.transform.localScale = new Vector3(1.267214f, 1.267214f, 1.267214f);
            Add<BoxCollider>("Dispenser");
            sm.m_sugar = food;
            sm.m_text = Add<Text>("Dispenser/Count");
            sm.spawnPos = Obj("Dispenser/Spawn").At(0, -2).transform;
            sm.anim = Add<Animator>("Dispenser");
            // Each light i gets a Flare child whose sprite starts disabled; the array holds the
            // light's own SpriteRenderer.
            sm.light = Array(3, i => { Add<SpriteRenderer>("Dispenser/Light" + i + "/Flare").enabled = false; return Add<SpriteRenderer>("Dispenser/Light" + i); });
            sm.bloodBars = Array(3, i => Obj("Dispenser/Bar" + i).transform);
            sm.bloodBarAmount = new int[3];
            // The dispenser tutorial runs on levels 2 and 3 only; the retap hint shows on levels 1
            // to 3.
            sm.tutorial = level == 2 || level == 3;
            sm.hintRetap = level <= 3;
            sm.dc = Add<DispenseCheck>("Dispenser/Mouth");
            // The mouth's collider is a trigger.
            Add<BoxCollider2D>("Dispenser/Mouth").isTrigger = true;
            sm.petFedParty = Add<ParticleSystem>("PetFedParty");
            sm.arrowHint = Off("Dispenser/ArrowHint");
            sm.retapHint = Off("Dispenser/RetapHint");

            // The line drawer: world colours, munch colours, three delete charges and the red warning.
            HP_Line_CS lines = Add<HP_Line_CS>("LineDrawer");
            lines.lineTexs = new[] { new Texture2D(1, 1) { name = "chalk" } };
            lines.sound = Clips("line_", 4);
            lines.lineCol = new[] { Color.white, new Color(0, 1, 1, 1), Color.green, Color.yellow, new Color(1, 0, 1, 1), Color.red };
            lines.munchCol = new[] { Color.red, Color.red, Color.yellow, Color.yellow, Color.blue, Color.blue };
            // All three charge images start disabled.
            lines.deleteDark = Array(3, i => { Image im = Add<Image>("UI/Delete/Charge" + i); im.enabled = false; return im; });
            lines.deleteGroup = Add<CanvasGroup>("UI/DeleteWarning");
            // Off finds the object Add just made and only hides it, so the warning starts inactive
            // with its CanvasGroup attached.
            Off("UI/DeleteWarning");
            lines.bgRed = Add<Image>("UI/DeleteWarning/BgRed");
            lines.bgRed.enabled = false;
            lines.deleteHighlight = Off("UI/Delete/Highlight");

            WinPanelAndMenu(level);

            // The food sprites of the owned foods, and the pets.
            FoodMaster fm = Add<FoodMaster>("FoodMaster");
            // Twelve sprites per pet, named meat_0 to meat_11, grain_0 to grain_11 and fish_0 to
            // fish_11.
            fm.dogFood = Sprites("meat_", 12);
            fm.birdFood = Sprites("grain_", 12);
            fm.catFood = Sprites("fish_", 12);
            fm.birdActive = level >= 13;
            fm.catActive = level >= 25;
            // Levels 1 and 2 build the dog itself with Pet at (-5, -14); from level 3 a Dog
            // PetSpawner stands at the same spot. The try-again listener in Tutorials needs that
            // Pets/Dog object.
            if (level <= 2) Pet("Pets/Dog").At(-5, -14);
            else { Add<PetSpawner>("Pets/DogSpawner").pet = PetSpawner.type.Dog; Obj("Pets/DogSpawner").At(-5, -14); }
            if (level >= 13) { Add<PetSpawner>("Pets/BirdSpawner").pet = PetSpawner.type.Bird; Obj("Pets/BirdSpawner").At(0, -14); }
            if (level >= 25) { Add<PetSpawner>("Pets/CatSpawner").pet = PetSpawner.type.Cat; Obj("Pets/CatSpawner").At(5, -14); }
            // Grain and meat changers appear from level 13 and the fish changer from 25: level 20
            // gets two, level 30 all three.
            if (level >= 13) Add<Changer>("Changers/Grain").food = Changer.foods.grain;
            if (level >= 25) Add<Changer>("Changers/Fish").food = Changer.foods.fish;
            if (level >= 13) Add<Changer>("Changers/Meat").food = Changer.foods.meat;
            foreach (string c in new[] { "Grain", "Fish", "Meat" })
                if (Game.Find("Changers/" + c) != null) { Add<BoxCollider2D>("Changers/" + c).isTrigger = true; Add<Animator>("Changers/" + c); }

            Tutorials(level);
            Pieces(level);

            // The older star system and buttons.
            StarScript stars = Add<StarScript>("StarReq");
            // The three star thresholds, 30, 80 and 120.
            stars.starReq = new[] { 30, 80, 120 };
            stars.reqText = Array(3, i => Add<TMPro.TextMeshPro>("StarReq/Req" + i));
            foreach (string b in new[] { "Pause", "Replay", "Menu", "Fast", "Normal" })
            {
                Add<BoxCollider>("OldMenu/" + b);
                MenuButton mb = Add<MenuButton>("OldMenu/" + b);
                // The choice is parsed case-sensitively from the button's name, so each name must
                // match a MenuButton.Option member exactly.
                mb.choice = (MenuButton.Option)System.Enum.Parse(typeof(MenuButton.Option), b);
                // All five buttons share the same icon objects. Play, Replay, Menu and Normal
                // start hidden; Pause and Fast start shown.
                mb.play = Off("OldMenu/Play"); mb.replay = Off("OldMenu/ReplayIcon"); mb.menu = Off("OldMenu/MenuIcon");
                mb.pause = Obj("OldMenu/PauseIcon"); mb.normal = Off("OldMenu/NormalIcon"); mb.fast = Obj("OldMenu/FastIcon");
            }
            Add<BoxCollider>("OldMenu/MainMenu");
            Add<MainMenuBUtton>("OldMenu/MainMenu");
            Add<BoxCollider>("OldMenu/Reset");
            Add<ResetButton>("OldMenu/Reset");
            Fill();
        }

        /// <summary>
        /// Builds the win panel under the "Win" tag, the pause menu that shares its object, and the
        /// left menu and UI buttons they use.
        /// </summary>
        static void WinPanelAndMenu(int level)
        {
            GameObject win = Obj("WinPanel");
            win.tag = "Win";
            WinPanel wp = Add<WinPanel>("WinPanel");
            wp.anim = Add<Animator>("WinPanel");
            Add<Animation>("WinPanel");
            Off("WinPanel/Level_Clear");
            // Level_Clear starts inactive, so this child and the others made active below stay
            // hidden until Level_Clear is switched on.
            Obj("WinPanel/Level_Clear/BlueStars");
            // Each star starts inactive with a Cash image under it; the array holds the stars
            // themselves.
            wp.stars = Array(3, i => { Add<Image>("WinPanel/Level_Clear/Star" + i + "/Cash"); return Off("WinPanel/Level_Clear/Star" + i); });
            wp.lights = Array(3, i => Add<Image>("WinPanel/Level_Clear/Light" + i));
            wp.reqText = Array(3, i => Add<Text>("WinPanel/Level_Clear/Req" + i));
            wp.totalCash = Add<Text>("WinPanel/Level_Clear/TotalCash");
            wp.cashUI = Array(3, i => Add<Text>("WinPanel/Level_Clear/Star" + i + "/CashText"));
            string[] badges = { "Double", "Triple", "Upgrade", "Pets", "Revenue", "Food", "Capital", "TwoX", "Advice", "Bonus", "Review", "Tooltips" };
            GameObject[] b = Array(badges.Length, i => Off("WinPanel/Level_Clear/Badges/" + badges[i]));
            // Badge i goes to the field in the order of the names above, from Double at 0 to
            // Tooltips at 11, and all start hidden.
            wp.doubleBadge = b[0]; wp.tripleBadge = b[1]; wp.upgradeBadge = b[2]; wp.petsBadge = b[3]; wp.revenueBadge = b[4]; wp.foodBadge = b[5];
            wp.capitalBadge = b[6]; wp.twoXBadge = b[7]; wp.adviceBadge = b[8]; wp.bonusBadge = b[9]; wp.reviewBadge = b[10]; wp.tooltipsBadge = b[11];
            wp.bonusGoldUI = Add<Text>("WinPanel/Level_Clear/Badges/Bonus/Gold");
            wp.adviceUI = Add<Text>("WinPanel/Level_Clear/Badges/Advice/Text");
            wp.reviewUI = Add<Text>("WinPanel/Level_Clear/Badges/Review/Text");
            wp.tooltipUI = Add<Text>("WinPanel/Level_Clear/Badges/Tooltips/Text");
            wp.clientName = Add<Text>("WinPanel/Level_Clear/Badges/Review/Name");
            wp.clientIcon = Add<Image>("WinPanel/Level_Clear/Badges/Review/Icon");
            wp.giftBox = Obj("WinPanel/Level_Clear/Badges/Bonus/GiftBox");
            wp.coinBox = Off("WinPanel/Level_Clear/Badges/Bonus/CoinBox");
            // Six coins, each hidden and with its TweenTransform disabled.
            wp.microCoins = Array(6, i => { Add<TweenTransform>("WinPanel/Level_Clear/Badges/Bonus/CoinBox/Coin" + i).enabled = false; return Off("WinPanel/Level_Clear/Badges/Bonus/CoinBox/Coin" + i); });
            wp.twoXLightning = Off("WinPanel/Level_Clear/TwoXLightning");
            wp.fingerTutBonus = Off("WinPanel/Level_Clear/FingerTutBonus");
            wp.adBreak = Off("WinPanel/Level_Clear/AdBreak");
            foreach (string name in new[] { "Bonus50", "Bonus100" })
            {
                string p = "WinPanel/Level_Clear/" + name;
                Add<Image>(p);
                Add<Wingwing>(p + "/Flasher").glow = Add<UIWidget>(p + "/Flasher");
                // Bonus50 shows "+50%" and Bonus100 shows "+100%"; each also gets an Image, a
                // Flasher whose glow is its own UIWidget, and a hidden Loader.
                Add<Text>(p + "/AllText").text = name == "Bonus50" ? "+50%" : "+100%";
                Off(p + "/Loader");
            }
            wp.button50 = Add<Button>("WinPanel/Level_Clear/Bonus50");
            wp.button100 = Add<Button>("WinPanel/Level_Clear/Bonus100");
            wp.frame50 = Add<Image>("WinPanel/Level_Clear/Bonus50/Frame");
            wp.frame100 = Add<Image>("WinPanel/Level_Clear/Bonus100/Frame");
            wp.amount50 = Add<Text>("WinPanel/Level_Clear/Bonus50/AllText/Amount");
            wp.amount100 = Add<Text>("WinPanel/Level_Clear/Bonus100/AllText/Amount");
            wp.bonusBox = Off("WinPanel/Level_Clear/BonusBox");
            wp.bonusUI = Add<Text>("WinPanel/Level_Clear/BonusBox/Amount");
            // Nine bonus coins, hidden and with their tweens disabled.
            wp.bonusCoins = Array(9, i => { Add<TweenTransform>("WinPanel/Level_Clear/BonusBox/Coin" + i).enabled = false; return Off("WinPanel/Level_Clear/BonusBox/Coin" + i); });
            wp.blocker = Off("WinPanel/Level_Clear/Blocker");

            // The pause menu on the same object.
            GameMenu gm = Add<GameMenu>("WinPanel");
            gm.leftMenu = Add<Animator>("UI/LeftMenu");
            gm.replay = Obj("UI/LeftMenu/Replay");
            gm.menu = Obj("UI/LeftMenu/Menu");
            gm.starHax = Off("UI/LeftMenu/StarHax");
            for (int i = 1; i <= 3; i++)
            {
                Add<BoxCollider>("UI/LeftMenu/StarHax/Star" + i);
                // The three cheat stars get the type strings "b1", "b2" and "b3".
                Add<StarCheat>("UI/LeftMenu/StarHax/Star" + i).type = "b" + i;
            }
            gm.pauseIcon = Add<Image>("UI/PauseButton/Icon");
            gm.pauseHighlight = Add<Image>("UI/PauseButton/Highlight");
            gm.pauseHighlight.enabled = false;
            gm.turboHighlight = Off("UI/Turbo/Highlight");
            Add<Image>("WinPanel/Level_Clear/Continue");
            gm.continueButton = Add<Button>("WinPanel/Level_Clear/Continue");
            // The Continue button starts non-interactable.
            gm.continueButton.interactable = false;
            Add<Image>("WinPanel/Level_Clear/Retry");
            gm.retry = Add<Button>("WinPanel/Level_Clear/Retry");
            gm.specialsPanel = Obj("UI/Specials");
            Add<CanvasGroup>("UI/Specials/Arrow");
            // The arrow's CanvasGroup is added before Off hides the object.
            Off("UI/Specials/Arrow");
            Off("UI/Specials/Tick");
            gm.darkGray = new Color(0.3f, 0.3f, 0.3f, 1);
            gm.petrol = Off("WinPanel/Level_Clear/Petrol");
            gm.petrolCount = Add<Text>("WinPanel/Level_Clear/Petrol/Count");
            gm.bgm = Add<Toggle>("UI/LeftMenu/BGM");
            gm.sfx = Add<Toggle>("UI/LeftMenu/SFX");
            // The turbo tutorial runs on level 3 only.
            gm.turboTutorial = level == 3;
            Add<Ads_Tracker>("WinPanel");
            Add<BoxCollider>("WinPanel/Level_Clear/ContinueOld");
            Add<ContinueButton>("WinPanel/Level_Clear/ContinueOld");
        }

        /// <summary>
        /// Sets up the tutorials per level. Level 1 gets the three-step tutorial, levels 1 and 2
        /// the try-again listener, level 2 the arrow text, and level 3 the turbo text. Levels 4 and
        /// 6 get the delete tutorial, with Lv4IPX on level 4, and every one of these levels gets an
        /// InitializeTutorial.
        /// </summary>
        static void Tutorials(int level)
        {
            if (level == 1)
            {
                Tutorials t = Add<Tutorials>("Tutorials");
                // Step 2 (drawing) is the finger that traces a line; steps 1 and 3 are texts.
                t.tutorialItems = new[] { Off("Tutorials/Step1"), Off("Tutorials/TutLine"), Off("Tutorials/Step3") };
                Add<TMPro.TextMeshPro>("Tutorials/Step1").text = "Tap the dispenser!";
                Add<TMPro.TextMeshPro>("Tutorials/TutLine/Finger/DrawMe").text = "Draw a line!";
                Add<TMPro.TextMeshPro>("Tutorials/Step3").text = "Feed the dog!";
                Add<FlashTutorialText>("Tutorials/Step1");
                // The ticks are named Tick1 to Tick3.
                t.tick = Array(3, i => Off("Tutorials/Tick" + (i + 1)));
                TutorialLine tl = Add<TutorialLine>("Tutorials/TutLine");
                t.tutLine = tl;
                tl.finger = Add<SpriteRenderer>("Tutorials/TutLine/Finger/Hand");
                tl.fingerRoot = Off("Tutorials/TutLine/Finger").transform;
                Obj("Tutorials/TutLine/Finger/DrawMe");
                // Seven points at x = -6, -4, ..., 6 with y alternating -2 and -1; i = 3 gives (0,
                // -1).
                tl.pos = Array(7, i => Obj("Tutorials/TutLine/Pos" + i).At(-6 + 2 * i, -2 + (i % 2)).transform);
                // Seven zero vectors, one per point in pos.
                tl.splinePoints = new List<Vector3>(new Vector3[7]);
            }
            if (level == 1 || level == 2)
            {
                Lv1TryAgainListener l = Add<Lv1TryAgainListener>("TryAgainListener");
                l.retry = Off("TryAgainListener/TryAgain");
                l.feedMe = Obj("TryAgainListener/FeedMe");
                // Pets/Dog exists on these levels because Level built it with Pet before calling
                // Tutorials.
                l.dog = Game.Find("Pets/Dog").GetComponent<Cup>();
            }
            if (level == 2)
            {
                Off("Tutorial_lv2/ArrowTut");
                Off("Tutorial_lv2/Tick");
                Add<TMPro.TextMeshPro>("Tutorial_lv2/ArrowTut/Text").text = "Tap again to stop!";
                Add<FlashTutorialText>("Tutorial_lv2/ArrowTut/Text");
            }
            if (level == 3)
            {
                Add<Text>("UI/Specials/Arrow/Text").text = "Turbo!";
                Add<FlashTutorialText>("UI/Specials/Arrow/Text");
            }
            if (level == 4 || level == 6)
            {
                Off("Tutorial/Arrow");
                Off("Tutorial/Tick");
                Add<TMPro.TextMeshPro>("Tutorial/Arrow/Text").text = "Double tap a line to delete it!";
                Add<FlashTutorialText>("Tutorial/Arrow/Text");
            }
            if (level == 4)
            {
                Lv4IPX ipx = Add<Lv4IPX>("Lv4IPX");
                // Both objects already exist: the Dispenser from Level and "Tutorial" from the
                // block above.
                ipx.dispenser = Game.Find("Dispenser").transform;
                ipx.tut = Game.Find("Tutorial").transform;
            }
            if (level <= 4 || level == 6)
            {
                InitializeTutorial it = Add<InitializeTutorial>("InitTutorial");
                List<GameObject> items = new List<GameObject>();
                foreach (string p in new[] { "Tutorials", "Tutorial_lv2", "Tutorial", "UI/Specials/Arrow" })
                    if (Game.Find(p) != null && (p != "UI/Specials/Arrow" || level == 3)) items.Add(Game.Find(p));
                it.myItems = items.ToArray();
            }
        }

        // The level pieces, spread over the levels by a fixed rule.
        static void Pieces(int level)
        {
            if (level >= 5 && level % 5 == 0)
            {
                TeleportOuput o = Add<TeleportOuput>("Teleport/Output");
                // Obj finds the object Add just made and moves it to (6, 0).
                Obj("Teleport/Output").At(6, 0);
                o.exit = Obj("Teleport/Output/Exit").At(0, 1).transform;
                o.anim = Add<Animator>("Teleport/Output");
                TeleportInput inp = Add<TeleportInput>("Teleport/Input");
                Obj("Teleport/Input").At(-6, 4);
                Add<BoxCollider2D>("Teleport/Input").isTrigger = true;
                inp.m_output = o;
                inp.anim = Add<Animator>("Teleport/Input");
                inp.lit = Color.white;
                inp.unlit = Color.gray;
                o.lit = Color.white;
                o.unlit = Color.gray;
            }
            if (level >= 5 && level % 5 == 1)
            {
                Bounce c = Add<Bounce>("Cannon");
                // Placed at (-4, 2) and turned by -45 degrees around z.
                Obj("Cannon").At(-4, 2).transform.rotation = Quaternion.Euler(0, 0, -45);
                Add<BoxCollider2D>("Cannon").isTrigger = true;
                c.forceValue = 20;
                c.TelePosition = Obj("Cannon/Muzzle").At(0, 1).transform;
                c.anim = Add<Animator>("Cannon");
                // The cannon is dynamic on even levels: level 16 yes, level 11 no.
                c.dynamicCannon = level % 2 == 0;
            }
            if (level >= 5 && level % 5 == 2)
            {
                Obj("Fan").At(4, -2).transform.rotation = Quaternion.Euler(0, 0, 90);
                foreach (string t in new[] { "outer", "inner", "force" })
                {
                    FanWind w = Add<FanWind>("Fan/" + t);
                    w.type = t;
                    Add<BoxCollider2D>("Fan/" + t).isTrigger = true;
                }
                // A second loop, because all three colliders must exist before each FanWind gets
                // references to all three.
                foreach (string t in new[] { "outer", "inner", "force" })
                {
                    FanWind w = Game.Find("Fan/" + t).GetComponent<FanWind>();
                    w.outer = Game.Find("Fan/outer").GetComponent<BoxCollider2D>();
                    w.inner = Game.Find("Fan/inner").GetComponent<BoxCollider2D>();
                    w.force = Game.Find("Fan/force").GetComponent<BoxCollider2D>();
                }
            }
            if (level >= 5 && level % 5 == 3)
            {
                // The cloud moves on odd levels: level 13 yes, level 8 no.
                Add<Cloud>("Cloud").movingCloud = level % 2 == 1;
                Obj("Cloud").At(3, 5);
                Add<BoxCollider2D>("Cloud");
            }
            if (level >= 5 && level % 5 == 4)
            {
                Add<BottomPitTeleport>("BottomPit");
                Obj("BottomPit").At(0, -21);
                Add<BoxCollider2D>("BottomPit").isTrigger = true;
            }
            if (level % 7 == 0)
            {
                TiltGravity tg = Add<TiltGravity>("Tilt");
                tg.leftGroup = Off("Tilt/Left");
                tg.rightGroup = Off("Tilt/Right");
                tg.arrow = Array(4, i => { Image im = Add<Image>((i < 2 ? "Tilt/Left/Arrow" : "Tilt/Right/Arrow") + i); im.enabled = false; return im; });
                // The tilt tutorial runs on level 7 only.
                tg.tutorial = level == 7;
                tg.phoneRoot = Off("Tilt/Phone");
                tg.tick = Off("Tilt/Tick");
                Add<Tester>("Tilt/Tester").display = Off("Tilt/Tester/Display");
                // The display starts hidden at a hundredth of its size.
                Obj("Tilt/Tester/Display").transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            }
        }

        /// <summary>A pet at that path: Cup, its trigger, its sprite and the Mouth child.</summary>
        static GameObject Pet(string path)
        {
            // Builds the same parts whether it is called for a prefab or for the level-1 and
            // level-2 dog.
            Cup cup = Add<Cup>(path);
            Add<SpriteRenderer>(path);
            Add<CircleCollider2D>(path).isTrigger = true;
            cup.mouth = Obj(path + "/Mouth").At(0, 1).transform;
            return cup.gameObject;
        }

        /// <summary>
        /// Registers 36 pet prefabs, Pets/dog_00 to cat_11, and the Food/Sugar prefab. Each is
        /// built through Engine.Unawake and then filled from its own root only.
        /// </summary>
        static void Prefabs()
        {
            string[] kinds = { "dog", "bird", "cat" };
            foreach (string kind in kinds)
                for (int i = 0; i < 12; i++)
                {
                    // "00" formatting makes names such as dog_00 and bird_11.
                    string name = kind + "_" + i.ToString("00");
                    GameObject pet = Engine.Unawake(() => Pet(name));
                    Fill(pet);
                    Resources.Register("Pets/" + name, pet);
                }

            food = Engine.Unawake(() =>
            {
                Sugar s = Add<Sugar>("Sugar");
                s.foodName = "meat";
                s.speed = 2;
                s.mySprite = Add<SpriteRenderer>("Sugar");
                // rend and mySprite point to the same SpriteRenderer.
                s.rend = s.mySprite;
                s.FoodTrigger = Add<CircleCollider2D>("Sugar");
                s.FoodTrigger.isTrigger = true;
                // AddComponent is called directly because Add would return the trigger collider
                // again; the food ends with two CircleCollider2D components, one trigger and one
                // solid.
                s.foodCollider = s.gameObject.AddComponent<CircleCollider2D>();
                s.rigi = Add<Rigidbody2D>("Sugar");
                return s.gameObject;
            });
            // Filled before being registered, and stored in food for every later Level call.
            Fill(food);
            Resources.Register("Food/Sugar", food);
        }
    }
}
