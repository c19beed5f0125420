/*
 * Builds the Lab scene: each test component gets a root object of its own. Lab sets the values
 * those components' code reads and then calls Fill for the remaining references. Lab reads
 * PhysicsLine through Resources.Load; that is the name LabAssets registers along with the "blue"
 * bundle.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        // The test and example components that belong to no game scene.
        static void Lab()
        {
            MainCamera(20.5f);
            Add<AdsMan>("AdsMan");

            Add<Renderer>("BundleMaster");
            Add<AudioSource>("BundleMaster");
            Add<BundleMaster>("BundleMaster");

            PhysicsTest physics = Add<PhysicsTest>("PhysicsTest");
            // A 10 by 10 box on an object placed at world (-10, -10, 0).
            Add<BoxCollider>("PhysicsTest").size = new Vector3(10, 10, 1);
            physics.transform.position = new Vector3(-10, -10, 0);
            physics.m_line = Resources.Load<GameObject>("PhysicsLine").transform;
            physics.tutorials_2 = Array(2, i => Obj("PhysicsTest/Tutorial" + i));
            // At z 5 this box loses to any overlapping collider at z 0, because Under picks the
            // lowest z.
            Add<BoxCollider>("DrawCollider").transform.localPosition = new Vector3(0, 0, 5);
            Add<DrawCollider>("DrawCollider").tutorials_2 = Array(2, i => Obj("DrawCollider/Arrow" + i));

            HP_Line_CS_TEST lines = Add<HP_Line_CS_TEST>("LineTest");
            // One named 1 by 1 texture and six line colours.
            lines.lineTexs = new[] { new Texture2D(1, 1) { name = "boop" } };
            lines.lineCol = new[] { Color.white, Color.green, Color.yellow, Color.red, Color.blue, Color.gray };
            lines.sound = Clips("line_", 2);
            lines.deleteDark = Array(3, i => Add<Image>("LineTest/Delete/Dark" + i));
            lines.deleteGroup = Add<CanvasGroup>("LineTest/Delete");
            lines.daWin = Obj("LineTest/Win", false);
            Obj("Level_Clear");
            Add<CanvasGroup>("TutorialCanvas/Arrow").gameObject.SetActive(false);
            Obj("TutorialCanvas/Tick", false);

            GS_Social.GS_Test social = Add<GS_Social.GS_Test>("GS_Test");
            social.btns = Array(6, i => Add<Button>("GS_Test/Button" + i));

            InvDatabase db = Add<InvDatabase>("ItemDatabase");
            // Made through Engine.Unawake, registered as a resource, and also used as the sword's
            // attachment.
            GameObject sword = Engine.Unawake(() => Obj("SwordModel"));
            Resources.Register("SwordModel", sword);
            // The database holds items with ids 0, 1 and 2; the id 7 in Hero's itemIDs matches
            // none of them.
            db.items.Add(new InvBaseItem { id16 = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 10, attachment = sword });
            db.items.Add(new InvBaseItem { id16 = 1, name = "Shield", slot = InvBaseItem.Slot.Shield, minItemLevel = 5, maxItemLevel = 5 });
            db.items.Add(new InvBaseItem { id16 = 2, name = "Boots", slot = InvBaseItem.Slot.Boots, minItemLevel = 2, maxItemLevel = 8 });
            Add<EquipItems>("Hero").itemIDs = new[] { 0, 1, 7 };
            InvEquipment equipment = Add<InvEquipment>("Hero");
            Add<InvAttachmentPoint>("Hero/RightHand").slot = InvBaseItem.Slot.Weapon;
            Add<EquipRandomItem>("EquipRandom").equipment = equipment;
            UIEquipmentSlot weapon = Add<UIEquipmentSlot>("Inventory/WeaponSlot");
            weapon.equipment = equipment;
            weapon.slot = InvBaseItem.Slot.Weapon;
            weapon.label = Add<UILabel>("Inventory/WeaponSlot/Label");
            UIItemStorage chest = Add<UIItemStorage>("Inventory/Chest");
            // Two storage slots, numbered 0 and 1, each pointing back to the chest and having its
            // own label.
            for (int i = 0; i < 2; i++)
            {
                UIStorageSlot slot = Add<UIStorageSlot>("Inventory/Chest/Slot" + i);
                slot.storage = chest;
                slot.slot = i;
                slot.label = Add<UILabel>("Inventory/Chest/Slot" + i + "/Label");
            }
            Fill();
        }

        // The Lab's assets: PhysicsTest's line and BundleMaster's bundle.
        static void LabAssets()
        {
            // The line object carries only a LineRenderer and is built through Engine.Unawake
            // before it is registered.
            GameObject line = Engine.Unawake(() =>
            {
                GameObject go = new GameObject("PhysicsLine");
                go.AddComponent<LineRenderer>();
                return go;
            });
            Resources.Register("PhysicsLine", line);
            // Registers the bundle "blue" with three asset paths.
            AssetBundle.Register("blue", "assets/blue/00.png", "assets/blue/vo_00.mp3", "assets/blue/vo_01.mp3");
        }
    }
}
