/*
 * Checks the hero's scene one gameplay job per test, driving it with Game's helpers and reading
 * back components, animator parameters, UI text and logged lines. xUnit builds a new instance for
 * every test, so the constructor gives each test a freshly opened GoatScene. Time advances only
 * through Host.Run and Host.Frame, and each run is a little longer than the delay it waits for so
 * the last frame falls inside it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 1 to 14 of the hero's scene, each as a player would run it.</summary>
public class GoatSceneTests
{
    public GoatSceneTests() => Scenes.Open("GoatScene");

    [Fact]
    public void Job01_TimeScaleFollowsTheWheelAndQuitRestoresIt()
    {
        // Three notches down from the normal scale of 1 give 0.7, so each notch moves the time
        // scale by 0.1; one notch up then gives 0.8.
        Scroll(-1f);
        Scroll(-1f);
        Scroll(-1f);
        Assert.Equal(0.7f, Time.timeScale, 3);
        Assert.Equal("Time Scale : 0.7", Text("TimeScaleText"));
        Scroll(1f);
        Assert.Equal(0.8f, Time.timeScale, 3);
        // Quitting must put the time scale back to 1 even though the wheel left it at 0.8.
        Host.Quit();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job02_ZonesPlayMusicFadeToTheNextAndRingTheBellOnce()
    {
        // A non-hero object entering a zone plays nothing; only Ch40 starts the forest music, and
        // it loops.
        Enter("ForestZone", "Crate");
        Assert.Equal(0, Count("Sound:"));
        Enter("ForestZone", "Ch40");
        AudioSource music = Get<AudioSource>("AudioManager");
        Assert.True(music.isPlaying && music.loop && music.clip.name == "forest");
        Enter("CaveZone", "Ch40");
        // After the cave zone the music changes over, and 2.1 seconds later the cave clip plays at
        // full volume.
        Host.Run(2.1f);
        Assert.Equal("cave", music.clip.name);
        Assert.Equal(1f, music.volume);
        Enter("BellZone", "Ch40");
        // Entering the bell zone a second time must not ring the bell again.
        Enter("BellZone", "Ch40");
        Assert.Equal(1, Count("Sound: bell plays"));
    }

    [Fact]
    public void Job03_HeroPushesALooseBodyOnLayer8()
    {
        // Simulates the hero's controller touching the crate while moving along +x; one second
        // later the crate's body moves at 1.1 on x and sits beyond x = 2.
        Obj("Ch40").SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = Get<Collider>("Crate"), moveDirection = new Vector3(1f, 0f, 0f) });
        Host.Run(1f);
        Assert.Equal(1.1f, Get<Rigidbody>("Crate").velocity.x, 3);
        Assert.True(Obj("Crate").transform.position.x > 2f);
    }

    [Fact]
    public void Job04_OnlyTheMainCameraStaysEnabled()
    {
        // Only the main camera renders at start; the map camera must be disabled.
        Assert.True(Get<Camera>("Main Camera").enabled);
        Assert.False(Get<Camera>("MapCamera").enabled);
    }

    [Fact]
    public void Job05_HeroTakesArmouredHitsDiesAndRespawns()
    {
        // The mutant is placed at (0, 0, 1.5) so its attack event lands; the plain attack takes 43
        // of 1000 health, leaving 957 in both the slider and the text, which shows the maximum
        // with one decimal.
        Place("Mutant", 0f, 0f, 1.5f);
        Send("Mutant", "MutantAttackEvent");
        Assert.Equal(957f, Hero.currentHealth);
        Assert.Equal(957f, Get<Slider>("HealthSlider").value);
        Assert.Equal("Health: 957 / 1000.0", Text("HealthText"));

        // From 50 health the hook punch is lethal: the hero dies, turns kinematic, loses its
        // collider, shows the respawn canvas and plays the death sound once.
        Hero.currentHealth = 50f;
        Send("Mutant", "MutantAttackHookPunchEvent");
        Assert.True(Hero.IsCharacterDead && Anim("Ch40").GetBool("Die"));
        Assert.True(Get<Rigidbody>("Ch40").isKinematic);
        Assert.False(Get<Collider>("Ch40").enabled);
        Assert.True(Obj("RespawnCanvas").activeSelf);
        Assert.Equal(1, Count("Sound: death"));

        // Restart shows 333 of 1000 at once, but the revival and the move to z = -5 only appear
        // after the next frame.
        Click("RestartButton");
        Assert.Equal("Health: 333 / 1000.0", Text("HealthText"));
        Host.Frame();
        Assert.False(Hero.IsCharacterDead);
        Assert.Equal(-5f, Obj("Ch40").transform.position.z);
        Assert.False(Obj("RespawnCanvas").activeSelf);
    }

    [Fact]
    public void Job06_ExperienceRaisesALevel()
    {
        // 250 experience raises the hero one level and leaves 150 toward a next threshold of 150;
        // max health becomes 1500, and exactly one level-up sound and one effect appear.
        Send("Ch40", "GainExperience", 250);
        Assert.Equal(1, Hero.currentLevel);
        Assert.Equal(150, Hero.currentExp);
        Assert.Equal(150, Hero.expToNextLevel);
        Assert.Equal(1500f, Hero.maxHealth);
        Assert.Equal("Level :1", Text("LevelText"));
        Assert.Equal(1, Count("Sound: levelup"));
        Assert.Single(All("LevelUpEffect(Clone)"));
    }

    [Fact]
    public void Job07_SwordAttacksWhileHeldAndStopsOverUiOrOnRelease()
    {
        // Holding the mouse with the sword equipped starts the attack at speed 1 and shows the
        // sword holder; a pointer over the UI stops it on that frame.
        Hero.holdingSword1 = true;
        Host.mouseHeld = true;
        Host.Frame();
        Animator animator = Anim("Ch40");
        Assert.True(animator.GetBool("isSwordAttack"));
        Assert.Equal(1f, animator.GetFloat("isSwordAttackSpeed"));
        Assert.True(Obj("SwordHolder").activeSelf);
        Host.pointerOverUI = true;
        Host.Frame();
        Assert.False(animator.GetBool("isSwordAttack"));
        Host.pointerOverUI = false;
        Host.Frame();
        // Releasing the button ends the attack as well.
        Host.mouseHeld = false;
        Host.Frame();
        Assert.False(animator.GetBool("isSwordAttack"));
        // The swing sound comes from the animation event, not from holding the button.
        Send("Ch40", "OnSwordAttackAnimationEvent");
        Assert.Equal(1, Count("Sound: swordswing"));
        // Key 1 puts the sword away again.
        Key(KeyCode.Alpha1);
        Assert.False(Obj("SwordHolder").activeSelf);
    }

    [Fact]
    public void Job08_PickedItemsAreUsedFromTheInventory()
    {
        // A pickup ignores objects other than the hero and stays active.
        Enter("StonePickup", "Crate");
        Assert.True(Obj("StonePickup").activeSelf);
        Enter("MushroomPickup", "Ch40");
        Enter("RingPickup", "Ch40");
        Assert.False(Obj("MushroomPickup").activeSelf);
        // The mushroom lands in the first slot of the second inventory's list.
        Assert.Equal("Mushroom", InventoryManager.Instance.inventory2.slotDataList2[0].item.itemName);
        Key(KeyCode.I);
        Assert.True(Obj("InventoryPanel").activeSelf);
        // Slots are clones, so the active ones are taken in order: the first uses the mushroom,
        // and the second slot's item brings the darkness effect within 0.6 s and moves the spider
        // body past x = 5.
        Active("Slot(Clone)")[0].SendMessage("OnSlotClicked2");
        Assert.True(Hero.UsedMushroom);
        Assert.Equal(1, Hero.currentLevel);
        Active("Slot(Clone)")[1].SendMessage("OnSlotClicked2");
        Host.Run(0.6f);
        Assert.Single(All("DarknessEffect(Clone)"));
        Assert.True(Obj("SpiderBody").transform.position.x > 5f);
    }

    [Theory]
    [InlineData(60f, 60f, "green")]
    [InlineData(30f, 30f, "yellow")]
    [InlineData(10f, 10f, "red")]
    [InlineData(-5f, 0f, "red")]
    public void Job09_DefenseSetsTheSpriteColour(float value, float defense, string colour)
    {
        // A negative defense is raised to 0; in the data 60 shows green, 30 yellow, and 10 and 0
        // red.
        Send("Ch40", "UpdateDefense", value);
        Assert.Equal(defense, Hero.defense);
        Color expected = colour == "green" ? Color.green : colour == "yellow" ? Color.yellow : Color.red;
        Assert.Equal(expected, Get<SpriteRenderer>("Ch40").color);
    }

    [Fact]
    public void Job09_HealthKickAndPotion()
    {
        Hero.currentHealth = 900f;
        // Healing 500 from 900 stops at the maximum of 1000.
        Send("Ch40", "IncreaseHealth", 500);
        Assert.Equal(1000f, Hero.currentHealth);
        Send("Ch40", "EnableKickAbility");
        Assert.True(Hero.CanKick);
        Send("Ch40", "PlayPotUseEffect");
        Assert.Single(All("GreenPotEffect(Clone)"));
        Assert.Equal(1, Count("Sound: greenpot"));
    }

    [Fact]
    public void Job10_InventoryWindowTogglesAndAFullInventoryWins()
    {
        Key(KeyCode.I);
        Assert.True(Obj("InventoryPanel").activeSelf);
        Key(KeyCode.I);
        Assert.False(Obj("InventoryPanel").activeSelf);
        Item mushroom = Get<ItemPickup>("MushroomPickup").Item;
        // Ten mushrooms in every slot make the inventory full, so picking up the hat wins the game
        // and plays the win sound once.
        foreach (SCInventory2.SlotData2 slot in InventoryManager.Instance.inventory2.slotDataList2)
        {
            slot.item = mushroom;
            slot.itemCount = 10;
        }
        Enter("HatPickup", "Ch40");
        Assert.True(Obj("WinPanel").activeSelf && Get<InventoryInputHandler>("InventoryUI").youWin);
        Assert.Equal(1, Count("Sound: win"));
        // OnCharacterWin pauses with a time scale of 0; ResumeGame restores 1 and hides the win
        // panel.
        Send("InventoryUI", "OnCharacterWin");
        Assert.Equal(0f, Time.timeScale);
        Send("InventoryUI", "ResumeGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Obj("WinPanel").activeSelf);
    }

    [Fact]
    public void Job11_MutantTakesSwordHitsAndDies()
    {
        // 60 sword damage takes the mutant from 200 to 140 and spawns an indicator reading 60; the
        // damage flag clears within 1.1 s.
        Send("Mutant", "TakeSwordDamage", 60);
        Assert.Equal(140f, Get<MutantController>("Mutant").currentHealthMutant);
        Assert.Equal("60", Text("DamageIndicator(Clone)"));
        Assert.True(Anim("Mutant").GetBool("isTakingDamage"));
        Host.Run(1.1f);
        Assert.False(Anim("Mutant").GetBool("isTakingDamage"));
        // The remaining 140 is lethal: the body stops detecting collisions and the mutant is gone
        // within 8.1 s.
        Send("Mutant", "TakeSwordDamage", 140);
        Assert.True(Anim("Mutant").GetBool("die"));
        Assert.False(Get<Rigidbody>("Mutant").detectCollisions);
        Host.Run(8.1f);
        Assert.Empty(All("Mutant"));
    }

    [Fact]
    public void Job11_MutantCheersOverADeadHero()
    {
        // One frame after the hero dies, the mutant is cheering.
        Send("Ch40", "DieChar");
        Host.Frame();
        Assert.True(Anim("Mutant").GetBool("isCheering"));
    }

    [Fact]
    public void Job12_TutorialStepsThenQuests()
    {
        // The first step asks for W with its icon red, and the icon turns white within 0.6 s.
        Assert.Equal("Press W to walk.", Text("TutorialText"));
        Assert.Equal(Color.red, Get<Image>("WIcon").color);
        Host.Run(0.6f);
        Assert.Equal(Color.white, Get<Image>("WIcon").color);
        // Pressing W brings the look step; a vertical mouse move leaves it in place, a sideways
        // one completes it, shows the torch reward and asks for a jump.
        Key(KeyCode.W);
        Mouse(0f, 150f);
        Assert.Equal("Swipe the mouse sideways to look around.", Text("TutorialText"));
        Mouse(150f, 10f);
        Assert.Equal("Press Space to jump.", Text("TutorialText"));
        Assert.True(Obj("RewardPanel").activeSelf);
        Assert.Equal("You found a torch!", Text("RewardText"));
        Key(KeyCode.Space); // within the reward's 4 s
        // Jumping ends the tutorial and the first quest appears; once the reward hides, the quest
        // text has moved on to the hat.
        Assert.False(Obj("TutorialPanel").activeSelf);
        Assert.Equal("Find the mushroom.", Text("QuestText"));
        Host.Run(4.1f);
        Assert.False(Obj("RewardPanel").activeSelf);
        Assert.Equal("Find the hat.", Text("QuestText"));
        // Next and previous step through the quest list, and cancel hides the quest panel.
        Click("NextQuestButton");
        Assert.Equal("Find the ring.", Text("QuestText"));
        Click("PreviousQuestButton");
        Assert.Equal("Find the hat.", Text("QuestText"));
        Click("CancelQuestButton");
        Assert.False(Obj("QuestPanel").activeSelf);
    }

    [Fact]
    public void Job13_PerformanceReadout()
    {
        // The on-screen readout has three lines: frame rate, GC allocation and Mono memory in KB;
        // the host's fixed frame gives an FPS line starting with 60.
        Assert.Equal(3, Host.Gui.Count);
        Assert.StartsWith("FPS: 60", Host.Gui[0]);
        Assert.Matches(@"^GC Alloc: \d+ KB$", Host.Gui[1]);
        Assert.Matches(@"^Mono Used: \d+ KB$", Host.Gui[2]);
    }

    [Fact]
    public void Job14_HatPickupSpins90DegreesASecond()
    {
        float before = Obj("HatPickup").transform.rotation.eulerAngles.y;
        Host.Run(1f);
        // Over one second the hat turns 90 degrees about y, compared after rounding to one decimal
        // place.
        Assert.Equal(90f, Obj("HatPickup").transform.rotation.eulerAngles.y - before, 1);
    }
}
