// The scenes, each built in code the way its scene file would set it up, and the prefabs and
// story bundles that the game loads at run time. Nothing is drawn: no art, only objects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Guard that makes RegisterAll run its body once; any later call returns before
        /// registering scenes, the social setup, prefabs or lab assets a second time.
        /// </summary>
        static bool registered;

        /// <summary>
        /// Maps each scene name to a method that builds that scene's objects: three menus, the 72
        /// levels Lv1 to Lv72, and the lab, followed by the social setup resource, the prefabs and
        /// the lab assets.
        /// </summary>
        public static void RegisterAll()
        {
            if (registered) return;
            registered = true;
            SceneManager.Register("_MainMenu", MainMenu);
            SceneManager.Register("_LevelSelect", LevelSelect);
            SceneManager.Register("_Credits", Credits);
            for (int i = 1; i <= 72; i++)
            {
                // The copy gives each lambda its own value; a for loop shares one variable across
                // iterations, so capturing i directly would make every level builder see 73 once
                // the loop ends.
                int level = i;
                SceneManager.Register("Lv" + level, () => Level(level));
            }
            SceneManager.Register("_Lab", Lab);
            GS_Social.GS_SocialSetup setup = ScriptableObject.CreateInstance<GS_Social.GS_SocialSetup>();
            setup.usePlayGame = true;
            Resources.Register("SocialSetup", setup);
            Prefabs();
            LabAssets();
        }

        /// <summary>
        /// Tagged MainCamera so Camera.main finds it; orthographicSize is half the view height in
        /// orthographic mode, so 20.5 shows 41 units, and z of -10 keeps the camera in front of
        /// objects at z 0.
        /// </summary>
        static Camera MainCamera(float size)
        {
            Camera cam = Add<Camera>("Camera");
            cam.tag = "MainCamera";
            cam.orthographicSize = size;
            cam.transform.position = new Vector3(0, 0, -10);
            return cam;
        }

        static void MainMenu()
        {
            MainCamera(20.5f);
            SoundMaster sm = Add<SoundMaster>("SoundMaster");
            sm.tag = "SoundMaster";
            // The counts match SoundMaster's ranges: 42 effects for indices 0 to 41, and 4 win
            // tunes for 0 to 3 stars, the range PlayWin clamps into.
            sm.sound = Clips("sfx_", 42);
            sm.winTune = Clips("win_", 4);
            sm.bgm = Add<AudioSource>("SoundMaster/BGM");
            sm.sfx = Add<AudioSource>("SoundMaster/SFX");
            sm.jingle = Add<AudioSource>("SoundMaster/Jingle");
            sm.badge = Add<AudioSource>("SoundMaster/Badge");
            // The save manager and the frame-rate component share the GameSave object.
            Add<GameSaveMananger>("GameSave").saveSettings = GameSaveMananger.option.newGame;
            Add<TargetFrameRate>("GameSave");
            MainMenuManager mm = Add<MainMenuManager>("MenuManager");
            // The logo sits 16 units above the play button, both centred on x 0.
            mm.logo = Obj("Logo").At(0, 10).transform;
            mm.playButton = Obj("PlayButton").At(0, -6).transform;
            Add<BoxCollider>("Logo");
            Add<LogoHax>("Logo").hackConfirmed = Obj("Logo/AdminMode", false);
            Add<BoxCollider>("PlayButton");
            Add<PlayButton>("PlayButton").wave = Add<Animator>("Wave");
            Add<PersistentFeedback>("Feedback").toolTip = Obj("Feedback/ToolTip", false);
            Obj("Feedback").tag = "Stomt";
            Add<UILabel>("Feedback/ToolTip").text = "Tell us what you think!";
            Add<AppStoreButton>("StoreButton").store = Add<UILabel>("StoreButton/Label");
            // The moving scenery.
            Add<Background>("Clouds").speed = 0.5f;
            SpriteSlider cars = Add<SpriteSlider>("Road");
            // Car i starts at x = -20 + 10i, so cars 0 to 2 sit at -20, -10 and 0 on y -12; the
            // three start points all sit at x -20, at y -12, -13 and -14.
            cars.sprites = Array(3, i => Obj("Road/Car" + i).At(-20 + 10 * i, -12).transform);
            cars.startPosition = Array(3, i => Obj("Road/Start" + i).At(-20, -12 - i).transform);
            Add<Sunburst>("Logo/Sunburst");
            Add<SpriteRenderer>("Logo");
            Add<Layer>("Logo").layerType = "UI";
            Add<UI2DSprite>("PlayButton/Highlight");
            Add<Flash2DSprite>("PlayButton/Highlight");
            Add<LoaderRotate>("Loader");
            // A second camera of size 1 for the UI, and the resolution check sits on it.
            Add<Camera>("UICamera").orthographicSize = 1;
            Add<ResolutionCheck>("UICamera");
            Fill();
        }
    }
}
