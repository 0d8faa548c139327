/*
 * Drives the intro and character menus through the Game helpers and checks the results. Each test
 * opens a scene with Scenes.Open and acts through Click, Send or direct component edits. It
 * advances time with Host.Frame or Host.Run, then asserts on active objects, label text, animator
 * flags, transforms and the active scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 15 to 22: the intro menu, and choosing and customising a character.</summary>
public class MenuTests
{
    /// <summary>
    /// Evaluated on every access, so an assert after Host.Run or Host.Frame sees whichever scene
    /// has finished loading by then.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void Job15_TabsShowOnePanel()
    {
        Scenes.Open("IntroMenu");
        Click("MagicButton");
        // After a tab click exactly one of the three panels may be active.
        Assert.True(Obj("MagicPanel").activeSelf && !Obj("ItemPanel").activeSelf && !Obj("LandsPanel").activeSelf);
        Click("LandsButton");
        Assert.True(!Obj("MagicPanel").activeSelf && !Obj("ItemPanel").activeSelf && Obj("LandsPanel").activeSelf);
        // An unknown panel name goes straight to the handler. One error entry is expected, and the
        // Lands panel shown before stays active, so an unknown name changes no panel.
        Send("IntroMenu", "OnButtonClick", "Other");
        Assert.Equal(1, Count("Error: Bilinmeyen panel ismi: Other"));
        Assert.True(Obj("LandsPanel").activeSelf);
    }

    [Fact]
    public void Job16_ItemBrowserWrapsAndHoldsWhileHidden()
    {
        Scenes.Open("IntroMenu");
        Click("ItemButton");
        Host.Frame();
        Click("NextItemButton");
        Assert.Equal("2 / 3", Text("ItemNumber"));
        Assert.Equal("Staff", Text("ItemTitle"));
        Assert.True(Obj("Item2").activeSelf && !Obj("Item1").activeSelf);
        // From item 2, two steps back pass item 1 and wrap to the last of three, giving "3 / 3".
        Click("PreviousItemButton");
        Click("PreviousItemButton");
        Assert.Equal("3 / 3", Text("ItemNumber"));
        Click("MagicButton");
        // Next is clicked while the item panel is hidden. The count still reads "3 / 3" once the
        // panel is shown again, so a hidden browser keeps its index.
        Click("NextItemButton");
        Click("ItemButton");
        Assert.Equal("3 / 3", Text("ItemNumber"));
    }

    [Fact]
    public void Job17_PlayLoadsTheGameBehindALoadingBar()
    {
        Scenes.Open("IntroMenu");
        Click("PlayButton");
        Assert.True(Obj("LoadingPanel").activeSelf);
        Assert.False(Obj("NavBar").activeSelf || Obj("PlayButton").activeSelf || Obj("QuitButton").activeSelf);
        // Progress must be visible after two steps, and the game scene must be active by five
        // steps in total.
        Host.Run(2f * Host.Step);
        Assert.True(Get<Slider>("LoadingSlider").value > 0f);
        Host.Run(3f * Host.Step);
        Assert.Equal("GoatScene", Scene);
    }

    [Fact]
    public void Job17_QuitLoadsTheOutroScene()
    {
        Scenes.Open("IntroMenu");
        Click("QuitButton");
        Host.Frame();
        Assert.Equal("OynaMenuCık", Scene);
    }

    [Fact]
    public void Job18_NavigationWrapsAndStopsWithTheHiddenPanel()
    {
        Scenes.Open("MainMenu");
        // Positions are compared through Vector3.ToString, which rounds each component to two
        // decimals instead of comparing exact floats.
        Assert.Equal(new Vector3(1f, 0f, 5f).ToString(), Obj("Vampire(Clone)").transform.position.ToString());
        Assert.Equal("Vampire", Text("Title"));
        Assert.Equal("1 / 2", Text("Navigation"));
        Click("NextButton");
        Host.Frame();
        Assert.Equal("2 / 2", Text("Navigation"));
        // Paging to the second character removes the Vampire clone, so only one preview model
        // exists at a time.
        Assert.Empty(All("Vampire(Clone)"));
        Click("NextButton");
        Assert.Equal("1 / 2", Text("Navigation"));
        // With the character panel hidden directly, Next must leave no preview clone of either
        // character.
        Obj("CharacterPanel").SetActive(false);
        Host.Frame();
        Click("NextButton");
        Host.Frame();
        Assert.Empty(All("Vampire(Clone)"));
        Assert.Empty(All("Body(Clone)"));
    }

    [Fact]
    public void Job19_PreviewDancesThenIdlesAndStopsOnPlay()
    {
        Scenes.Open("MainMenu");
        // At 4.1 s the preview is dancing, and 6 s later it has switched to battle idle with the
        // dance flag cleared.
        Host.Run(4.1f);
        Animator animator = Anim("Vampire(Clone)");
        Assert.True(animator.GetBool("IsDance"));
        Host.Run(6f);
        Assert.True(animator.GetBool("BattleIdle") && !animator.GetBool("IsDance"));
        // Play raises the battle cry flag, and the dance flag must not return afterwards.
        Click("PlayButton");
        Assert.True(animator.GetBool("BattlecryBool"));
        Host.Run(4.1f); // past the end of the battle idle
        Assert.False(animator.GetBool("IsDance"));
    }

    [Fact]
    public void Job20_CustomiserResizesTheVampire()
    {
        Scenes.Open("MainMenu");
        Get<Slider>("ArmSizeX").value = 0.8f;
        Get<Slider>("ArmSizeY").value = 0.9f;
        Get<Slider>("HipSize").value = 0.9f;
        Get<Slider>("SpineBellySize").value = 0.8f;
        Click("ApplyButton");
        Assert.Equal(0.8f, Obj("mixamorig:Spine").transform.localScale.x);
        // Spine1 must carry the inverse of Spine's scale, here 1 / 0.8 = 1.25, so the product is 1
        // to four decimals.
        Assert.Equal(1f, Obj("mixamorig:Spine").transform.localScale.x * Obj("mixamorig:Spine1").transform.localScale.x, 4); // the chest keeps its size
        Assert.Equal("(0.80, 0.90, 1.00)", Obj("mixamorig:LeftArm").transform.localScale.ToString());
        // The hand undoes the arm's scale on each axis: x = 1 / 0.8 = 1.25 and y = 1 / 0.9 ≈
        // 1.111, so each product is 1.
        Vector3 hand = Obj("mixamorig:LeftHand").transform.localScale;
        Assert.Equal(1f, hand.x * 0.8f, 4);
        Assert.Equal(1f, hand.y * 0.9f, 4);
        Assert.Equal(0.95f, Obj("Root").transform.localPosition.y, 4);
    }

    [Fact]
    public void Job21_BodyRigFollowsTheInspector()
    {
        Scenes.Open("MainMenu");
        Click("NextButton");
        Host.Frame();
        var generator = Get<CharacterGenerator>("Body(Clone)");
        generator.legSizeY = 0.8f;
        generator.hipSizeXYZ = 0.9f;
        generator.neckSize = 0.85f;
        generator.spineBellySize = 0.8f;
        // Changing the fields does not rebuild the rig by itself. OnValidate is sent by hand, as
        // Unity does after an Inspector edit.
        Obj("Body(Clone)").SendMessage("OnValidate");
        // A spineBellySize of 0.8 again gives Spine1 the inverse scale 1.25.
        Assert.Equal(1.25f, Obj("mixamorig:Spine1").transform.localScale.x, 4);
        Assert.Equal(1.2f, Get<CharacterController>("Body(Clone)").center.y, 4);
        Assert.Equal(0.8f, Obj("mixamorig:LeftLeg").transform.localScale.y, 4);
        Assert.Equal(0.9f, Obj("mixamorig:LeftUpLeg").transform.localScale.x, 4);
        Assert.Equal(0.85f, Obj("mixamorig:Neck").transform.localScale.x, 4);
    }

    [Fact]
    public void Job22_PlayKeepsTheChosenCharacterIntoLevel1()
    {
        Scenes.Open("MainMenu");
        GameObject chosen = Obj("Vampire(Clone)");
        Click("PlayButton");
        // Play stores the chosen prefab in the shared CharacterSelectionData instance before any
        // loading happens.
        Assert.Equal("Vampire", CharacterSelectionData.Instance.selectedCharacterPrefab.name);
        Assert.True(Obj("LoadingPanel").activeSelf);
        // Level1 loads between 2.9 s and 3.1 s after Play. The same Vampire object must then exist
        // in it, not a new copy.
        Host.Run(2.9f);
        Assert.Equal("MainMenu", Scene);
        Host.Run(0.2f);
        Assert.Equal("Level1", Scene);
        Assert.Same(chosen, Obj("Vampire(Clone)"));
    }
}
