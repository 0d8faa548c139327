/*
 * Parameterised checks of game rules: hero damage and levelling, sword speed, item use, inventory
 * stacking and drawing, mutant and spider behaviour, swipe input, quest buttons, audio, time scale
 * and player health. Scene tests open a scene, act through Send, Place, Key, Mouse, Scroll or
 * Host, and read results back through the Game helpers. The inventory tests instead build
 * SCInventory2 assets in memory with NewInventory and NewItem and need no scene. In each
 * InlineData row the inputs come first, followed by the expected outcome.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>
    /// The rows imply 1000 starting health and 7 armour. A hit of 100 leaves 1000 - 93 = 907 and a
    /// hit of 97 leaves 910. A hit of 5 is absorbed entirely, and 2000 clamps health at 0 and marks
    /// the hero dead. The hurt sound is expected only in the 100 and 2000 rows.
    /// </summary>
    [Theory]
    [InlineData(100f, 907f, true)]
    [InlineData(97f, 910f, false)]
    [InlineData(5f, 1000f, false)]
    [InlineData(2000f, 0f, true)]
    public void HeroArmourSubtractsAndHealthClamps(float damage, float health, bool hurtSound)
    {
        Scenes.Open("GoatScene");
        Send("Ch40", "TakeDamageCharacter", damage);
        Assert.Equal(health, Hero.currentHealth);
        Assert.Equal(hurtSound ? 1 : 0, Count("Sound: hurt"));
        Assert.Equal(health == 0f, Hero.IsCharacterDead);
    }

    /// <summary>
    /// From level 0 the first level costs 100. A gain of 500 raises only one level and keeps 500 -
    /// 100 = 400, although that exceeds the new 150 threshold. At level 10 nothing changes, so the
    /// threshold stays 100 and max health stays 1000.
    /// </summary>
    [Theory]
    [InlineData(0, 100, 1, 0, 150, 1500f)]
    [InlineData(0, 99, 0, 99, 100, 1000f)]
    [InlineData(0, 500, 1, 400, 150, 1500f)]
    [InlineData(10, 500, 10, 500, 100, 1000f)]
    public void LevellingCarriesLeftoverOneLevelAGainUpToMaxLevel(int startLevel, int gain, int level, int exp, int next, float maxHealth)
    {
        Scenes.Open("GoatScene");
        Hero.currentLevel = startLevel;
        Hero.GainExperience(gain);
        Assert.Equal(level, Hero.currentLevel);
        Assert.Equal(exp, Hero.currentExp);
        Assert.Equal(next, Hero.expToNextLevel);
        Assert.Equal(maxHealth, Hero.maxHealth);
    }

    /// <summary>
    /// Level 1 must floor at speed 1, and level 4 gives 2.
    /// </summary>
    [Theory]
    [InlineData(1, 1f)]
    [InlineData(4, 2f)]
    public void SwordAttackSpeedHasAFloorOfOne(int level, float speed)
    {
        Scenes.Open("GoatScene");
        Hero.currentLevel = level;
        Hero.holdingSword1 = true;
        // A held mouse with the sword drawn, over one frame, is what sets the animator speed
        // parameter.
        Host.mouseHeld = true;
        Host.Frame();
        Assert.Equal(speed, Anim("Ch40").GetFloat("isSwordAttackSpeed"));
    }

    /// <summary>
    /// PowerStone triggers the mushroom effect. A non-usable Mushroom, a usable Sword and a null
    /// item are all refused, and no effect flag may be set in those rows.
    /// </summary>
    [Theory]
    [InlineData("PowerStone", true, true, "mushroom")]
    [InlineData("DavutRing", true, true, "ring")]
    [InlineData("Hat", true, true, "hat")]
    [InlineData("Map", true, true, "map")]
    [InlineData("Mushroom", false, false, "any")]
    [InlineData("Sword", true, false, "any")]
    [InlineData(null, true, false, "any")]
    public void ItemsAreUsedByName(string name, bool usable, bool used, string effect)
    {
        Scenes.Open("GoatScene");
        // When name is null, UseInventoryItem receives a null item and must return false without
        // throwing.
        Item item = name == null ? null : ScriptableObject.CreateInstance<Item>();
        if (item != null)
        {
            item.itemName = name;
            item.isUsable = usable;
        }
        Assert.Equal(used, Hero.UseInventoryItem(item));
        // The hat and map rows also require their scene objects to be switched on. The default arm
        // requires every effect flag to stay unset whenever nothing was used.
        bool seen = effect switch
        {
            "mushroom" => Hero.UsedMushroom,
            "ring" => Hero.usedDavutRing,
            "hat" => Hero.hasUsedHat && Obj("Hat").activeSelf,
            "map" => Hero.hasUsedMap && Obj("MapButton").activeSelf,
            _ => Hero.UsedMushroom || Hero.usedDavutRing || Hero.hasUsedHat || Hero.hasUsedMap,
        };
        Assert.Equal(used, seen);
    }

    static Item NewItem(string name)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.itemName = name;
        return item;
    }

    /// <summary>
    /// The first counts.Length slots each get a separate item instance named item with the matching
    /// count, and the remaining slots are empty with count 0. For example, NewInventory(2,
    /// "Mushroom", 10, 3) gives slots holding 10 and 3. Extra counts beyond slots are ignored.
    /// </summary>
    static SCInventory2 NewInventory(int slots, string item = null, params int[] counts)
    {
        var inventory = ScriptableObject.CreateInstance<SCInventory2>();
        for (int i = 0; i < slots; i++)
            inventory.slotDataList2.Add(new SCInventory2.SlotData2 { item = i < counts.Length ? NewItem(item) : null, itemCount = i < counts.Length ? counts[i] : 0 });
        return inventory;
    }

    [Fact]
    public void InventoryStacksByNameUpToTenThenTakesANewSlot()
    {
        SCInventory2 inventory = NewInventory(3);
        // Eleven distinct Mushroom instances fill the first slot to 10 and spill one into the
        // second, so stacking matches by name, not by instance. The Hat then takes the third slot,
        // giving 10, 1, 1.
        for (int i = 0; i < 11; i++) Assert.True(inventory.ShouldAddToUseableSCInventory2(NewItem("Mushroom")));
        Assert.True(inventory.ShouldAddToUseableSCInventory2(NewItem("Hat")));
        Assert.Equal(new[] { 10, 1, 1 }, inventory.slotDataList2.Select(s => s.itemCount));
        Assert.Equal("Hat", inventory.slotDataList2[2].item.itemName);
    }

    [Fact]
    public void FullInventoryRefusesAndRaisesOnInventoryFull()
    {
        // Both slots are at the 10 limit, so the Hat has nowhere to go.
        SCInventory2 inventory = NewInventory(2, "Mushroom", 10, 10);
        int raised = 0;
        System.Action full = () => raised++;
        // The static event is unsubscribed in finally, so a failing assert cannot leave the
        // handler attached for later tests.
        InventoryEventManager.OnInventoryFull += full;
        try { Assert.False(inventory.ShouldAddToUseableSCInventory2(NewItem("Hat"))); }
        finally { InventoryEventManager.OnInventoryFull -= full; }
        Assert.Equal(1, raised);
    }

    /// <summary>
    /// The slots hold 10 and 3. Using 4 takes from the first slot, leaving 6 and 3. Using 12
    /// empties the first and takes 2 from the second, leaving 0 and 1. Using 14 exceeds the total
    /// of 13, so the call fails and neither slot changes.
    /// </summary>
    [Theory]
    [InlineData(4, true, 6, 3)]
    [InlineData(12, true, 0, 1)]
    [InlineData(14, false, 10, 3)]
    public void UseItemDrawsAcrossSlotsAndEmptiesUsedUpOnes(int amount, bool done, int first, int second)
    {
        SCInventory2 inventory = NewInventory(2, "Mushroom", 10, 3);
        Assert.Equal(done, inventory.UseItemSC(NewItem("Mushroom"), amount));
        Assert.Equal(new[] { first, second }, inventory.slotDataList2.Select(s => s.itemCount));
        // Any slot whose count reaches 0 must also have its item cleared.
        Assert.All(inventory.slotDataList2, s => Assert.Equal(s.itemCount > 0, s.item != null));
    }

    [Theory]
    [InlineData(13, true)]
    [InlineData(14, false)]
    public void HasEnoughItemsCountsEverySlot(int amount, bool enough)
    {
        // 10 + 3 = 13 across both slots, so 13 is enough and 14 is not.
        Assert.Equal(enough, NewInventory(2, "Mushroom", 10, 3).HasEnoughItems(NewItem("Mushroom"), amount));
    }

    /// <summary>
    /// The rows mark distance bands. At 12 no flag is set, 10.5 sprints, 6 walks, 2.5 punches and
    /// 1.5 starts the combo; the exact boundaries lie between these sample values.
    /// </summary>
    [Theory]
    [InlineData(12f, false, false, false, false)]
    [InlineData(10.5f, true, false, false, false)]
    [InlineData(6f, false, true, false, false)]
    [InlineData(2.5f, false, false, true, false)]
    [InlineData(1.5f, false, false, false, true)]
    public void MutantPicksItsMoveAndAttackByDistance(float distance, bool sprint, bool walk, bool punch, bool combo)
    {
        Scenes.Open("GoatScene");
        Place("Mutant", 0f, 0f, distance);
        Host.Frame();
        Animator animator = Anim("Mutant");
        Assert.Equal(sprint, animator.GetBool("isSprintRun"));
        Assert.Equal(walk, animator.GetBool("isWalking"));
        Assert.Equal(punch, animator.GetBool("isAttack"));
        Assert.Equal(combo, animator.GetBool("isAttack1") && animator.GetBool("isAttackCombo1"));
    }

    /// <summary>
    /// The plain attack deals 43 at 1.5 but misses at 2.5. The hook punch deals 93 at 2.5 but
    /// misses at 3.5.
    /// </summary>
    [Theory]
    [InlineData(1.5f, "MutantAttackEvent", 43f)]
    [InlineData(2.5f, "MutantAttackEvent", 0f)]
    [InlineData(2.5f, "MutantAttackHookPunchEvent", 93f)]
    [InlineData(3.5f, "MutantAttackHookPunchEvent", 0f)]
    public void MutantHitsOnlyWithinEachAttacksRange(float distance, string attack, float damage)
    {
        Scenes.Open("GoatScene");
        Place("Mutant", 0f, 0f, distance);
        Send("Mutant", attack);
        Assert.Equal(1000f - damage, Hero.currentHealth);
    }

    [Fact]
    public void SpawnerCountsEachDeathOnceAndSpawnsAtItsOwnHeight()
    {
        EnterLevel1();
        var spawner = Get<SpiderSpawner>("SpiderSpawner");
        spawner.transform.position = new Vector3(20f, 2f, 0f);
        GameObject[] group = Active("Spider(Clone)");
        group[0].SendMessage("TakeDamage", 100f);
        Host.Run(1.1f);
        // The first spider's death is reported a second time. One spider survives the next kill,
        // so the repeat was not counted again.
        spawner.SpiderDied(group[0]);
        group[1].SendMessage("TakeDamage", 100f);
        Host.Run(1.1f);
        Assert.Single(Active("Spider(Clone)"));
        group[2].SendMessage("TakeDamage", 100f);
        GameObject[] next = null;
        // Polls for up to 90 frames until a new group of three is active.
        for (int i = 0; i < 90 && (next = Active("Spider(Clone)")).Length < 3; i++) Host.Frame();
        Assert.Equal(3, next.Length);
        // The new spiders must use the spawner's y of 2 set above, and none may stand at 4.
        Assert.Contains(next, s => s.transform.position.y == 2f);
        Assert.DoesNotContain(next, s => s.transform.position.y == 4f);
    }

    [Fact]
    public void SpidersWanderWhenNoPlayerIsOnTheGround()
    {
        GameObject player = EnterLevel1();
        // At y = 5 the player is off the ground. After 5.1 s every spider must head for a
        // destination with x above 5 and not be attacking.
        player.transform.position = new Vector3(0f, 5f, 0f);
        Host.Run(5.1f);
        Assert.All(Active("Spider(Clone)"), s => Assert.True(s.GetComponent<UnityEngine.AI.NavMeshAgent>().destination.x > 5f && !s.GetComponent<Animator>().GetBool("isAttacking")));
    }

    /// <summary>
    /// Each pair in path is one mouse position after W is pressed. A swipe of 150,10 is about 3.8°
    /// off horizontal and -150,20 about 7.6°, so both pass. A swipe of 99,0 falls short of 100 and
    /// 100,60 is about 31° off, so both fail. The four-value rows show that the swipe is judged
    /// over the whole path, since the step from 60 to 110 alone covers only 50.
    /// </summary>
    [Theory]
    [InlineData(true, 150f, 10f)]
    [InlineData(true, -150f, 20f)]
    [InlineData(false, 0f, 150f)]
    [InlineData(false, 99f, 0f)]
    [InlineData(false, 100f, 60f)]
    [InlineData(true, 60f, 0f, 110f, 0f)]
    [InlineData(false, 0f, 150f, 150f, 150f)]
    public void SwipeNeedsAHundredPixelsWithinThirtyDegreesOfHorizontal(bool passes, params float[] path)
    {
        Scenes.Open("GoatScene");
        Key(KeyCode.W);
        for (int i = 0; i < path.Length; i += 2) Mouse(path[i], path[i + 1]);
        // The tutorial advancing to its jump prompt is the sign that the swipe was accepted.
        Assert.Equal(passes, Text("TutorialText") == "Press Space to jump.");
    }

    [Theory]
    [InlineData(0f, "Find the hat.", "Find the mushroom.")]
    [InlineData(12.1f, "Find the ring.", "Find the ring.")]
    public void QuestButtonsStepFromTheTextOnScreen(float wait, string afterNext, string afterPrevious)
    {
        Scenes.Open("GoatScene");
        // W, an accepted swipe and Space play through the tutorial before the quest buttons are
        // used.
        Key(KeyCode.W);
        Mouse(150f, 10f);
        Key(KeyCode.Space);
        Host.Run(wait);
        // With no wait, Next and Previous step from the hat quest to the mushroom quest. After
        // 12.1 s both buttons land on the ring quest, which is the text on screen at that point.
        Click("NextQuestButton");
        Assert.Equal(afterNext, Text("QuestText"));
        Click("PreviousQuestButton");
        Assert.Equal(afterPrevious, Text("QuestText"));
    }

    [Fact]
    public void AudioManagerPlaysOneShotsOnceKeepsTheSameClipAndFades()
    {
        Scenes.Open("GoatScene");
        AudioManager audio = AudioManager.Instance;
        var bell = new AudioClip { name = "bell", length = 1f };
        var forest = new AudioClip { name = "forest", length = 60f };
        audio.PlayZoneAudio(AudioType.OneShot, bell, 1f, false);
        Host.Run(1.1f);
        // The bell is requested again after its 1 s length has passed, yet only one play is
        // logged.
        audio.PlayZoneAudio(AudioType.OneShot, bell, 1f, false);
        audio.PlayZoneAudio(AudioType.Music, forest);
        // Requesting music that is already playing must not restart it.
        audio.PlayZoneAudio(AudioType.Music, forest);
        Assert.Equal(1, Count("Sound: bell"));
        Assert.Equal(1, Count("Sound: forest"));
        audio.PlayZoneAudio(AudioType.Music, new AudioClip { name = "cave", length = 60f });
        // The second AudioSource on the manager is read as the music channel.
        AudioSource music = audio.GetComponents<AudioSource>()[1];
        // Half a second into the switch, forest is still playing at about half volume. By 2.1 s,
        // cave has replaced it at full volume, so the fade-out and fade-in both finish within that
        // time.
        Host.Run(0.5f);
        Assert.Equal("forest", music.clip.name);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        Host.Run(1.6f);
        Assert.Equal("cave", music.clip.name);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void TimeScaleStaysWithinItsBounds()
    {
        Scenes.Open("GoatScene");
        // Twenty scrolls down drive the scale to its lower bound, expected between 0.09 and 0.2,
        // and twenty scrolls up bring it back to 1.
        for (int i = 0; i < 20; i++) Scroll(-1f);
        Assert.InRange(Time.timeScale, 0.09f, 0.2f);
        for (int i = 0; i < 20; i++) Scroll(1f);
        Assert.InRange(Time.timeScale, 0.999f, 1.001f);
    }

    [Fact]
    public void PlayerHealthIgnoresDamageAfterDeathAndClampsHealing()
    {
        Scenes.Open("GamePlayFirstScene");
        var health = Get<PlayerHealth>("Player");
        // After 30 damage, a heal of 50 would reach 120 but caps at 100. After 150 damage kills
        // the player, further damage and healing leave health at 0, and the death message is
        // logged once.
        health.TakeDamage(30f);
        health.Heal(50f);
        Assert.Equal(100f, health.currentHealth);
        health.TakeDamage(150f);
        health.TakeDamage(10f);
        health.Heal(50f);
        Assert.Equal(0f, health.currentHealth);
        Assert.Equal(1, Count("Player öldü."));
    }
}
