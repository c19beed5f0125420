/*
 * Builds the credits scene around one CreditsManager. Four pages sit under a centring grid, with
 * four toggles, left and right buttons each carrying a BoxCollider, a title label, a wave
 * Animator, and two cells under page 0 that start inactive.
 */
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        static void Credits()
        {
            MainCamera(20.5f);
            CreditsManager credits = Add<CreditsManager>("Credits");
            credits.center = Add<UICenterOnChild>("Credits/Grid");
            // Pages are named by their index and sit a screen width apart.
            credits.panel = Array(4, i => Obj("Credits/Grid/" + i).At(1080 * i, 0).transform);
            credits.togs = Array(4, i => Add<UIToggle>("Credits/Toggles/" + i));
            credits.left_collider = Add<BoxCollider>("Credits/Left");
            credits.left_button = Add<UIButton>("Credits/Left");
            credits.right_collider = Add<BoxCollider>("Credits/Right");
            credits.right_button = Add<UIButton>("Credits/Right");
            credits.creditsText = Add<UILabel>("Credits/Title");
            credits.wave = Add<Animator>("Wave");
            credits.cell1610 = Obj("Credits/Grid/0/Cell1610", false);
            credits.cell43 = Obj("Credits/Grid/0/Cell43", false);
            // Fill comes last, so it only creates objects for references not set above.
            Fill();
        }
    }
}
