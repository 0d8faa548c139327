/*
 * Checks the spider level and the first gameplay scene. Most tests reach Level1 through
 * Game.EnterLevel1, which carries the Vampire chosen in the main menu into the level, and then
 * drive spiders, player health, the death panel and the restart and main-menu buttons. Unlike
 * GoatSceneTests there is no shared constructor, so each test opens its own scene.
 */
using System.Linq;
using StarterAssets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>Jobs 23 to 28: the spider level entered from the character menu, and its first scene.</summary>
public class LevelTests
{
    [Fact]
    public void Job23_KeptCharacterStandsAtTheSpawnPointBoundToTheHealthBar()
    {
        // The kept character is moved to (1, 0, 0) facing 180 degrees about y, and its animator
        // starts without parameters; the health slider has a maximum of 100 and starts full.
        GameObject player = EnterLevel1();
        Assert.Equal("(1.00, 0.00, 0.00)", player.transform.position.ToString());
        Assert.Equal(180f, player.transform.rotation.eulerAngles.y, 3);
        Assert.Empty(player.GetComponent<Animator>().parameters);
        Slider slider = Get<Slider>("HealthSlider");
        Assert.Equal(100f, slider.maxValue);
        Assert.Equal(100f, slider.value);
        player.GetComponent<PlayerHealth>().TakeDamage(100f);
        Assert.False(Obj("DeathPanel").activeSelf); // not before the death animation
        // 2.6 s covers the death animation, after which the panel is shown.
        Host.Run(2.6f);
        Assert.True(Obj("DeathPanel").activeSelf);
    }

    [Fact]
    public void Job23_WithoutAKeptCharacterTheSelectedPrefabIsSpawned()
    {
        Scenes.Open("MainMenu");
        // Chooses the second character's prefab directly instead of using the menu, then loads
        // Level1 by hand; one frame later only its Body(Clone) exists.
        CharacterSelectionData.Instance.selectedCharacterPrefab = Get<CharacterSelectionSystem>("CharacterSelection").characters[1].characterPrefab;
        Host.Load("Level1");
        Host.Frame();
        Assert.Single(All("Body(Clone)"));
        Assert.Empty(All("Vampire(Clone)"));
    }

    [Fact]
    public void Job23_WithoutASelectionAWarning()
    {
        Scenes.Open("Level1");
        // Opening Level1 with nothing selected logs the missing-prefab warning exactly once.
        Assert.Equal(1, Count("Warning: Seçilen karakter prefab'ı bulunamadı!"));
    }

    [Fact]
    public void Job24_SpidersChaseBiteDieAndComeBackAsANewGroup()
    {
        GameObject player = EnterLevel1();
        // Twenty spiders are created, but only a group of three is active, standing on the ground
        // within 10 units of (20, 0, 0).
        Assert.Equal(20, All("Spider(Clone)").Length);
        GameObject[] group = Active("Spider(Clone)");
        Assert.Equal(3, group.Length);
        Assert.All(group, s => Assert.True(Vector3.Distance(s.transform.position, new Vector3(20f, 0f, 0f)) <= 10f && s.transform.position.y == 0f));
        Host.Run(1f);
        Assert.True(group[0].GetComponent<Animator>().GetBool("isWalking"));
        // Ten seconds later the whole group has reached the player and attacks from about 2 units
        // away.
        Host.Run(10f);
        Assert.All(group, s => Assert.True(s.GetComponent<Animator>().GetBool("isAttacking")));
        Assert.All(group, s => Assert.InRange(Vector3.Distance(s.transform.position, player.transform.position), 1.9f, 2.1f));

        // One bite takes 20 of 100 health and plays the bite sound once.
        group[0].SendMessage("AttackSpider");
        Assert.Equal(80f, player.GetComponent<PlayerHealth>().currentHealth);
        Assert.Equal(1, Count("Sound: bite"));

        // 100 damage kills a spider: an indicator appears and the spider is deactivated within 1.1
        // s; once all three are dead, a new group of three becomes active and starts moving.
        group[0].SendMessage("TakeDamage", 100f);
        Assert.Single(Active("DamageIndicator(Clone)"));
        Host.Run(1.1f);
        Assert.False(group[0].activeSelf);
        group[1].SendMessage("TakeDamage", 100f);
        group[2].SendMessage("TakeDamage", 100f);
        Host.Run(1.1f);
        GameObject[] next = Active("Spider(Clone)");
        Assert.Equal(3, next.Length);
        Vector3 start = next[0].transform.position;
        Host.Run(1f);
        Assert.NotEqual(start.ToString(), next[0].transform.position.ToString());
    }

    [Fact]
    public void Job25_BitesLowerTheBarAndDeathClearsInputAndShowsThePanel()
    {
        GameObject player = EnterLevel1();
        var input = player.GetComponent<StarterAssetsInputs>();
        input.move = new Vector2(1f, 0f);
        input.jump = true;
        var health = player.GetComponent<PlayerHealth>();
        // 20 damage leaves 80 of 100, and the fill's green channel reads 0.8, matching that
        // fraction.
        health.TakeDamage(20f);
        Assert.Equal(80f, Get<Slider>("HealthSlider").value);
        Assert.Equal(0.8f, Get<Image>("Fill").color.g, 3);
        // The lethal hit clears movement and jump input and disables the CharacterController at
        // once, while the death panel waits 2.6 s.
        health.TakeDamage(80f);
        Assert.Equal(0f, input.move.x);
        Assert.False(input.jump);
        Assert.False(player.GetComponent<CharacterController>().enabled);
        Assert.True(player.GetComponent<Animator>().GetBool("Die"));
        Assert.False(Obj("DeathPanel").activeSelf);
        Host.Run(2.6f);
        Assert.True(Obj("DeathPanel").activeSelf);
    }

    [Fact]
    public void Job26_RestartResetsInPlaceAndMainMenuStartsOver()
    {
        GameObject player = EnterLevel1();
        SCInventory2 inventory = InventoryManager.Instance.inventory2;
        // An item is added before death so the restart can be seen to empty the inventory.
        inventory.ShouldAddToUseableSCInventory2(ScriptableObject.CreateInstance<Item>());
        player.GetComponent<PlayerHealth>().TakeDamage(100f);
        // A stray animator parameter is set so the restart can be seen to clear the animator.
        player.GetComponent<Animator>().SetBool("Stale", true);
        // Restart resets in place: the same player object returns to the origin with 100 health
        // and its controller back on.
        Click("RestartButton");
        Assert.Equal(Vector3.zero.ToString(), player.transform.position.ToString());
        Assert.Equal(100f, player.GetComponent<PlayerHealth>().currentHealth);
        Assert.True(player.GetComponent<CharacterController>().enabled);
        Assert.Empty(player.GetComponent<Animator>().parameters);
        Assert.Null(inventory.slotDataList2[0].item);
        Assert.False(Obj("DeathPanel").activeSelf);

        // The old data object is held so the test can check that the main menu replaces it.
        CharacterSelectionData oldData = CharacterSelectionData.Instance;
        Click("MainMenuButton");
        Host.Run(2f * Host.Step); // the load, then the new scene's first frame
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The kept player and the old data are both destroyed, and the menu shows a fresh Vampire
        // as choice 1 of 2.
        Assert.False(player);
        Assert.False(oldData);
        Assert.True(CharacterSelectionData.Instance);
        Assert.Single(All("Vampire(Clone)"));
        Assert.Equal("1 / 2", Text("Navigation"));
    }

    [Fact]
    public void Job27_IndicatorPoolHandsOutAndGrows()
    {
        Scenes.Open("Level1");
        // The pool starts with 20 hidden indicators; a 21st request makes it grow rather than
        // reuse an active one.
        Assert.Equal(20, All("DamageIndicator(Clone)").Count(g => !g.activeSelf));
        for (int i = 0; i < 21; i++) Send("DamageIndicatorPool", "GetIndicator");
        Assert.Equal(21, Active("DamageIndicator(Clone)").Length);
    }

    [Fact]
    public void Job28_FirstScenePlayerBindsItselfAndShowsDeath()
    {
        // Here the Player object is already in the scene and binds to the health slider by itself.
        Scenes.Open("GamePlayFirstScene");
        Assert.Equal(100f, Get<Slider>("HealthSlider").maxValue);
        Assert.Equal(100f, Get<Slider>("HealthSlider").value);
        Get<PlayerHealth>("Player").TakeDamage(100f);
        Assert.False(Obj("DeathPanel").activeSelf);
        Host.Run(2.6f);
        Assert.True(Obj("DeathPanel").activeSelf);
    }
}
