using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The shop and tackle box (buy, equip, unequip, sell; the level and price checks; gear sets;
// hook size and float depth; the change reaching the hands in a fishery), the model viewer
// from the shop's Show button, the equipment preview scene.
public class ShopTests
{
    public static readonly string[] OpenShop = { "click Equipment", "wait 0.1" };

    static int Money
    {
        get { return GlobalSettings.Instance.playerSettings.playersMoney; }
    }

    /// <summary>
    /// This reads the profile file, so the assertions check what was written to disk and not the
    /// in-memory objects.
    /// </summary>
    static T Saved<T>(string tag)
    {
        using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            return reader.Read<T>(tag);
    }

    [Fact]
    public void BuyEquipUnequipAndSellARodStand()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);
            Assert.Equal(MenuManager.MenuState.INVENTORY, MenuManager.Instance.currentState);
            // A new profile starts with 150 money.
            Assert.Equal(150, Money);

            game.Do("click RodStands", "click ROD_STAND_01", "click Buy");
            // The stand costs 100, so 150 - 100 = 50 is left, and the purchase is saved at once.
            Assert.Equal(50, Money);
            Assert.True(Saved<bool>("ROD_STAND_01_isBought"));
            Assert.Equal(50, Saved<int>("playersMoney"));

            game.Do("click Equip", "click Back");
            EquipmentObject stand = GlobalSettings.Instance.equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.ROD_STAND);
            Assert.Equal("ROD_STAND_01", stand.id);
            Assert.Equal("ROD_STAND_01", Saved<string>("currentEquipment_ROD_STAND"));

            // Equipped gear cannot be sold: take it off first.
            game.Do(OpenShop);
            // Sell is refused while the stand is equipped, so the money stays at 50.
            game.Do("click RodStands", "click ROD_STAND_01", "click Sell");
            Assert.Equal(50, Money);
            game.Do("click RemoveROD_STAND", "click ROD_STAND_01", "click Sell");
            // Selling pays back 66 % of the price, rounded: 100 * 0.66 = 66, so 50 + 66 = 116.
            Assert.Equal(50 + Mathf.RoundToInt(100 * 0.66f), Money);
            Assert.False(stand.isBought);
            game.Do("click Back");
            Assert.False(Saved<bool>("ROD_STAND_01_isBought"));
            // Taking gear off stores an empty string under its slot's tag, not a missing key.
            Assert.Equal(string.Empty, Saved<string>("currentEquipment_ROD_STAND"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheLevelAndPriceChecksRefuseAPurchase()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);

            // LINE_01 needs level 7 (a new player has level 1), though its price is affordable.
            game.Do("click Lines", "click LINE_01", "click Buy");
            // The runner reports a button it cannot find in the output instead of failing, so the
            // refusal is read from there.
            Assert.Contains("nothing to click: Buy", game.Output.ToString());
            Assert.Equal(150, Money);
            // A refused purchase changes neither the money nor the item's amount.
            Assert.Equal(30, GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.LINE, "LINE_01").amount);

            // After a 100 $ rod stand, the 100 $ bite indicator is out of reach.
            game.Do("click RodStands", "click ROD_STAND_01", "click Buy", "click BiteIndicators", "click BITE_INDICATOR_01");
            // This time the Buy button exists but is not interactable, and clicking it changes
            // nothing.
            Assert.False(MenuManager.Instance.GetComponentInChildren<EquipmentGUI>().infoBtnBuy.interactable);
            game.Do("click Buy");
            Assert.Equal(50, Money);
            Assert.False(GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.BITE_INDICATOR, "BITE_INDICATOR_01").isBought);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void AnotherSetIsFilledAndTakenIntoUse()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);
            EquipmentManager equipment = GlobalSettings.Instance.equipmentManager;

            game.Do("click Set2");
            // Set2 has id 1, because set ids count from 0.
            Assert.Equal(1, equipment.currentEquipmentSetId);
            // A set that has not been filled starts with no float.
            Assert.Null(equipment.GetCurrentEquipment(EquipmentObject.EquipmentType.FLOAT));
            game.Do("click Floats", "click FLOAT_01", "click Buy", "click Equip", "click UseThisSet");
            Assert.Equal("FLOAT_01", equipment.GetCurrentEquipment(EquipmentObject.EquipmentType.FLOAT).id);

            // Only looking at a set does not take it into use: leaving goes back to the set in use.
            game.Do("click Set3", "click Back");
            Assert.Equal(1, equipment.currentEquipmentSetId);
            // The save tag numbers sets from 1, and the set in use is also written to the tag
            // without a number. A set that was only looked at keeps an empty string.
            Assert.Equal("FLOAT_01", Saved<string>("currentEquipment_2_FLOAT"));
            Assert.Equal("FLOAT_01", Saved<string>("currentEquipment_FLOAT"));
            Assert.Equal(string.Empty, Saved<string>("currentEquipment_3_FLOAT"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void HookSizeAndFloatDepthAreSaved()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);

            // HOOK_01 comes in sizes 5 and 7 (stored +1); the equipped hook offers the other size.
            game.Do("click Hooks", "click HOOK_01", "value HookSize 1", "click Equip");
            game.Do("value FloatDepth 120", "click Back");
            // Size index 1 is saved as the size 7.
            Assert.Equal(7f, Saved<float>("currentHookSize"));
            Assert.Equal(120f, Saved<float>("currentFloatDepth"));
            Assert.Equal("HOOK_01", Saved<string>("currentEquipment_HOOK"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // A bait equipped with a slot's button goes to that slot, though an earlier one is free.
    [Fact]
    public void ABaitGoesToTheSlotItIsEquippedIn()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);
            // With the first slot emptied, EquipBait3 still puts the bait in slot index 2, which
            // is saved as "currentBaits_2".
            game.Do("click RemoveBAIT1", "click Baits", "click BAIT_WORM_01", "click EquipBait3", "click Back");
            Assert.Equal("BAIT_WORM_01", GlobalSettings.Instance.equipmentManager.GetCurrentEquipmentBaits()[2].id);
            Assert.Equal("BAIT_WORM_01", Saved<string>("currentBaits_2"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void InAFisheryTheNewHookReachesTheHands()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            // The hands hold an instantiated copy, which is why the name carries Unity's "(Clone)"
            // suffix.
            Assert.Equal("HOOK_01(Clone)", GameController.Instance.fishingPlayer.currentHands.bait.name);

            game.Do("press PAUSE", "wait 0.1", "click Hooks", "click HOOK_GNOME_MIKADO_01", "click Equip", "click Resume", "wait 0.1");
            Assert.Equal("HOOK_GNOME_MIKADO_01(Clone)", GameController.Instance.fishingPlayer.currentHands.bait.name);
            // After Resume the equipment change counts as applied, so no change is left pending.
            Assert.False(GlobalSettings.Instance.equipmentManager.HasAnythingChanged());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheShowButtonOpensTheModelViewer()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);
            ModelViewerManager viewer = MenuManager.Instance.modelViewerManager;

            game.Do("click RodStands", "click ROD_STAND_01", "click Show");
            Assert.Equal(MenuManager.MenuState.MODEL_VIEWER, MenuManager.Instance.currentState);
            Assert.True(viewer.isBigView);
            // The big view renders into the big texture, and going back switches the camera to the
            // small one.
            Assert.Same(viewer.renderTextureBig, viewer.modelCamera.targetTexture);
            Assert.StartsWith("ROD_STAND_01", viewer.currentObject.name);
            Assert.Contains("ModelName: Producer ROD_STAND_01", game.Session.ScreenText());

            // It turns by itself; the mouse wheel zooms (field of view 60 -> smaller).
            float yaw = viewer.modelParent.localEulerAngles.y;
            // The wheel is held for half a second and then released. During that time the model
            // keeps turning by itself.
            game.Do("axis Mouse ScrollWheel 1", "wait 0.5", "axis Mouse ScrollWheel 0");
            Assert.NotEqual(yaw, viewer.modelParent.localEulerAngles.y);
            Assert.True(viewer.modelCamera.fieldOfView < 60f);

            game.Do("click ModelViewerBack");
            Assert.Equal(MenuManager.MenuState.INVENTORY, MenuManager.Instance.currentState);
            Assert.False(viewer.isBigView);
            Assert.Same(viewer.renderTextureSmall, viewer.modelCamera.targetTexture);

            // Every item has its own model: a reel after the stand.
            game.Do("click Reels", "click REEL_01", "click Show");
            Assert.StartsWith("REEL_01", viewer.currentObject.name);
            // A boilie is built whole in the menu too (its attract trigger).
            game.Do("click ModelViewerBack", "click Boilies", "click BOILIE_01", "click Show");
            Assert.StartsWith("BOILIE_01", viewer.currentObject.name);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // While time stands still (a fishery's pause menu) the mouse moved with its middle button
    // held turns the model; the viewer's own turning waits meanwhile.
    [Fact]
    public void TheMouseTurnsTheModelInThePauseMenu()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            game.Do("press PAUSE", "wait 0.1", "click RodStands", "click ROD_STAND_01", "click Show");
            Transform model = MenuManager.Instance.modelViewerManager.modelParent;
            float yaw = model.localEulerAngles.y;

            // Mouse X at 1 with the middle button held for 0.5 s lowers the yaw even though time
            // is stopped.
            game.Do("axis Mouse X 1", "key Mouse2 0.5", "axis Mouse X 0");
            Assert.True(model.localEulerAngles.y < yaw);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheEquipmentPreviewSceneAndBackToTheProfiles()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(OpenShop);
            game.Do("click EquipmentTest", "wait 0.1");
            Assert.Equal(Scenes.EquipmentPreview, SceneManager.GetActiveScene().name);
            // This static flag is set while the preview scene is open and cleared again once the
            // main menu is back.
            Assert.True(EquipmentPreviewManager.wasInEquipmentTest);
            EquipmentPreviewManager preview = Object.FindObjectOfType<EquipmentPreviewManager>();
            Assert.Contains("PreviewRodsName", game.Session.ScreenText());

            game.Do("key RightArrow");
            // RightArrow steps to the next preview, and the camera jumps to that preview's camera
            // position.
            Assert.Equal(1, preview.currentPreview);
            Assert.Equal(preview.previews[1].cameraPosition.position, preview.camera.transform.position);
            Assert.Contains("PreviewReelsName", game.Session.ScreenText());
            Assert.DoesNotContain("PreviewRodsName", game.Session.ScreenText());
            game.Do("key Space");
            Assert.Contains("PreviewDLCLuresName", game.Session.ScreenText());
            game.Do("key X", "key V", "key G");
            // After X, V and G the light intensity is 1.1 (compared to 3 decimals), skybox 1 is in
            // use and the help text is hidden.
            Assert.Equal(1.1f, preview.mainLight.intensity, 3);
            Assert.Same(preview.skyboxes[1], RenderSettings.skybox);
            Assert.DoesNotContain("PreviewHelp", game.Session.ScreenText());

            // Back in the menu the profile list is shown, though a profile is loaded.
            game.Do("key Escape", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(MenuManager.MenuState.PROFILES, MenuManager.Instance.currentState);
            Assert.True(GlobalSettings.Instance.saveManager.isProfileLoaded);
            Assert.False(EquipmentPreviewManager.wasInEquipmentTest);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
