/*
 * Builds every scene in code instead of loading one from disk. Open resets the Host, installs
 * Build as its builder, loads the named scene and runs one frame, and Build maps five scene names
 * to their builders, with Level1 and GamePlayFirstScene sharing one. Each builder makes
 * GameObjects with Make, adds components, fills their public fields and writes non-public
 * serialized ones through Set, then deactivates panels with Inactive once their children exist.
 * Objects passed to Host.Prefab are the ones assigned to prefab fields such as slotPrefab and
 * spiderPrefab, and each Inventory call creates a fresh inventory asset held by a new
 * InventoryManager.
 */
using System.Collections.Generic;
using System.Reflection;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes the scripts name: the objects and wiring a scene file and the inspector would
/// hold, with blank placeholders for art and sound. The tests load the same scenes.
/// </summary>
public static class Scenes
{
    /// <summary>Starts the player afresh on the named scene and runs its first frame.</summary>
    public static void Open(string scene)
    {
        // The order is Reset, then Builder, then Load: Load receives only a name, and Build is the
        // code here that turns that name into objects.
        Host.Reset();
        Host.Builder = Build;
        Host.Load(scene);
        // One frame runs right after loading, before any command is read.
        Host.Frame();
    }

    static void Build(string scene)
    {
        // A name matching no case builds nothing.
        switch (scene)
        {
            case "IntroMenu": IntroMenu(); break;
            case "GoatScene": GoatScene(); break;
            case "MainMenu": MainMenu(); break;
            case "Level1": Level(true); break;
            case "GamePlayFirstScene": Level(false); break;
        }
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local transform, so the coordinates are
    /// local: a child at y 0.25 sits 0.25 above its parent, and without a parent they are world
    /// coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Inactive(GameObject go)
    {
        // Returns its argument so the call can be nested, as in input.winPanel =
        // Inactive(Make(...)).
        go.SetActive(false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        // AddListener adds the action to the button's onClick event, which the console's click
        // command invokes directly.
        button.onClick.AddListener(onClick);
        return button;
    }

    static Slider Slider(string name, Transform parent, float min, float max)
    {
        var slider = Add<Slider>(name, parent);
        // Sets the slider range, e.g. 0.7 to 1 for the customizer's size sliders.
        slider.maxValue = max;
        slider.minValue = min;
        return slider;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The default length is one second; the AudioSource in this engine reports a non-looping clip
    /// as playing only for its length after Play.
    /// </summary>
    static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };

    /// <summary>
    /// An empty object registered through Host.Prefab and used for the hero's effect fields.
    /// </summary>
    static GameObject Effect(string name) => Host.Prefab(Make(name));

    static GameObject Indicator()
    {
        // DamageIndicator.SetDamageText looks up the TextMeshProUGUI on its own object, so both
        // components go on this prefab; each call makes a separate prefab.
        var go = Host.Prefab(Make("DamageIndicator"));
        go.AddComponent<TextMeshProUGUI>();
        go.AddComponent<DamageIndicator>();
        return go;
    }

    static SCInventory2 Inventory()
    {
        // The four empty slots are the inventory's whole list; the InventoryManager added next
        // keeps the asset, and callers that need it too use the returned reference.
        var inventory = ScriptableObject.CreateInstance<SCInventory2>();
        inventory.name = "SCInventoryData";
        for (int i = 0; i < 4; i++) inventory.slotDataList2.Add(new SCInventory2.SlotData2());
        Add<InventoryManager>("InventoryManager").inventory2 = inventory;
        return inventory;
    }

    static Item Item(int id, string name, bool usable)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        // The object name and itemName share one value, e.g. "Mushroom", with an icon sprite named
        // "MushroomIcon"; every item is stackable, and only the id, name and usability differ
        // between calls.
        item.name = item.itemName = name;
        item.id = id;
        item.isUsable = usable;
        item.canStackable = true;
        item.itemIcon = new Sprite { name = name + "Icon" };
        return item;
    }

    static GameObject Trigger(string name, float x, float z)
    {
        var go = Make(name, null, x, 0f, z);
        // The collider is a trigger, matching the OnTriggerEnter that the enter command sends;
        // every trigger sits at y 0.
        go.AddComponent<Collider>().isTrigger = true;
        return go;
    }

    static GameObject Pickup(string name, Item item, float x)
    {
        // All pickups share z 10 and differ only in x, e.g. 5, 10, 15, 20 and 25 in GoatScene.
        var go = Trigger(name, x, 10f);
        go.AddComponent<ItemPickup>().Item = item;
        return go;
    }

    static void Zone(string name, AudioType type, AudioClip clip, bool loop, float x)
    {
        // Zones sit at z -10, apart from the pickup row at z 10.
        var zone = Trigger(name, x, -10f).AddComponent<ZoneAudioTrigger>();
        zone.audioType = type;
        zone.zoneClip = clip;
        zone.loop = loop;
    }

    static void IntroMenu()
    {
        // IntroMenuManager and IntroNavBarScript sit on the same root object and share the three
        // panel objects made below.
        var menuObject = Make("IntroMenu");
        Transform menu = menuObject.transform;
        var manager = menuObject.AddComponent<IntroMenuManager>();
        var nav = menuObject.AddComponent<IntroNavBarScript>();
        manager.playGameButton = Add<Button>("PlayButton", menu).gameObject;
        manager.quitGameButton = Add<Button>("QuitButton", menu).gameObject;
        manager.loadingGamePanel = Make("LoadingPanel", menu);
        manager.loadingGameSlider = Slider("LoadingSlider", manager.loadingGamePanel.transform, 0f, 1f);
        manager.loadingGameImage = Add<Image>("LoadingImage", manager.loadingGamePanel.transform);
        // The loading panel is hidden after its slider and image are created under it, so they
        // start hidden with it.
        Inactive(manager.loadingGamePanel);
        manager.navBar = Make("NavBar", menu);
        // Each foreach iteration captures its own tab, so the MagicButton lambda passes
        // "MagicButton" rather than the last name in the array.
        foreach (string tab in new[] { "MagicButton", "ItemButton", "LandsButton" })
            Button(tab, manager.navBar.transform, () => nav.OnButtonClick(tab));
        // Chained assignment gives the manager and the nav bar the same panel object.
        manager.magicPanel = nav.magicPanel = Make("MagicPanel", menu);
        manager.itemPanel = nav.itemPanel = Make("ItemPanel", menu);
        manager.landsPanel = nav.landsPanel = Make("LandsPanel", menu);

        var items = nav.itemPanel.AddComponent<ItemPanelController>();
        items.itemPanel = nav.itemPanel;
        // Three item objects, matching the three ItemInfo entries in count.
        items.items = new[] { Make("Item1", nav.itemPanel.transform), Make("Item2", nav.itemPanel.transform), Make("Item3", nav.itemPanel.transform) };
        items.itemInfos = new[]
        {
            new ItemInfo { itemName = "Sword", itemDescription = "A sharp blade." },
            new ItemInfo { itemName = "Staff", itemDescription = "A wizard's staff." },
            new ItemInfo { itemName = "Ring", itemDescription = "Keeps the spiders away." },
        };
        items.titleText = Add<Text>("ItemTitle", nav.itemPanel.transform);
        items.descriptionText = Add<Text>("ItemDescription", nav.itemPanel.transform);
        items.numberText = Add<Text>("ItemNumber", nav.itemPanel.transform);
        // The next and previous buttons hang under the menu root rather than the item panel and
        // call the controller's methods directly.
        Button("NextItemButton", menu, items.ShowNextItem);
        Button("PreviousItemButton", menu, items.ShowPreviousItem);
    }

    static void GoatScene()
    {
        Add<EventSystem>("EventSystem");
        var ch40 = Make("Ch40");
        ch40.tag = "Player";
        // Layer order sets the indices, since GetLayerIndex here returns the array position:
        // "Sword Layer" is 2 and "TakeDamageLayer" is 4.
        ch40.AddComponent<Animator>().layers = new[] { "Base Layer", "HandEmpty Layer", "Sword Layer", "Wizard Layer", "TakeDamageLayer" };
        ch40.AddComponent<AudioSource>();
        ch40.AddComponent<Rigidbody>();
        ch40.AddComponent<Collider>();
        ch40.AddComponent<CharacterController>();
        ch40.AddComponent<SpriteRenderer>();
        ch40.AddComponent<ThirdPersonController>();
        var push = ch40.AddComponent<BasicRigidBodyPush>();
        push.canPush = true;
        // 1 << 8 is 256, the mask bit for layer 8, which is the layer the crate below is put on.
        push.pushLayers = 1 << 8;
        var hero = ch40.AddComponent<Ch40Controller>();
        // The holders and the hat are children of Ch40, so they follow its transform.
        hero.playerGoat = ch40.transform;
        hero.swordHolder = Make("SwordHolder", ch40.transform);
        hero.asaHolder = Make("AsaHolder", ch40.transform);
        hero.hatObject = Make("Hat", ch40.transform);
        hero.healthSlider = Add<Slider>("HealthSlider");
        hero.healthText = Add<TextMeshProUGUI>("HealthText");
        hero.expSlider = Add<Slider>("ExpSlider");
        hero.levelText = Add<TextMeshProUGUI>("LevelText");
        hero.mapButton = Add<Button>("MapButton");
        // The restart button is created under the respawn canvas before the canvas is hidden, so
        // it starts hidden too.
        hero.respawnCanvas = Make("RespawnCanvas");
        hero.restartButton = Add<Button>("RestartButton", hero.respawnCanvas.transform);
        Inactive(hero.respawnCanvas);
        // The respawn point is a separate root object 5 units behind the origin on z.
        hero.respawnPoint = Make("RespawnPoint", null, 0f, 0f, -5f).transform;
        hero.levelUpSound = Clip("levelup");
        hero.greenPotSound = Clip("greenpot");
        hero.deathSound = Clip("death");
        hero.takenDamageSound = Clip("hurt");
        // swordAttackSound and levelUpEffectPrefab are non-public, since Set only finds NonPublic
        // fields, so they cannot be assigned directly like the fields around them.
        Set(hero, "swordAttackSound", Clip("swordswing"));
        Set(hero, "levelUpEffectPrefab", Effect("LevelUpEffect"));
        hero.greenPotUseEffect = Effect("GreenPotEffect");
        hero.darknessEffectPrefab = Effect("DarknessEffect");

        // The name "Main Camera" contains a space, so console commands reach it only when they
        // join the remaining words, as click and show do.
        Add<Camera>("Main Camera").gameObject.AddComponent<CameraEnforcer>();
        Add<Camera>("MapCamera");

        // The mutant starts 20 units from Ch40 along z and receives Ch40's transform in
        // playerTransform.
        var mutant = Make("Mutant", null, 0f, 0f, 20f);
        mutant.AddComponent<Animator>().layers = new[] { "Base Layer", "MutantTakeDamageLayer" };
        mutant.AddComponent<Rigidbody>();
        mutant.AddComponent<Collider>();
        var mutantController = mutant.AddComponent<MutantController>();
        mutantController.playerTransform = ch40.transform;
        // Each Indicator call makes its own prefab, so the mutant does not share one with the
        // Level scripts.
        mutantController.damageIndicatorPrefab = Indicator();

        // One asset serves the manager, the slot prefab and the UI alike.
        SCInventory2 inventory = Inventory();
        var uiObject = Make("InventoryUI");
        var inventoryUI = uiObject.AddComponent<SC2InventoryUI>();
        var input = uiObject.AddComponent<InventoryInputHandler>();
        // The slot template holds an icon Image and a count text as children and is handed to the
        // UI as slotPrefab.
        var slot = Host.Prefab(Make("Slot"));
        var slotUI = slot.AddComponent<SC2InventorySlot>();
        slotUI.itemIcon = Add<Image>("Icon", slot.transform);
        slotUI.itemCountText = Add<TextMeshProUGUI>("Count", slot.transform);
        slotUI.inventory2 = inventory;
        inventoryUI.slotPrefab = slot;
        inventoryUI.inventory2 = inventory;
        inventoryUI.inventoryPanel = Make("InventoryPanel", uiObject.transform);
        // Slots is nested in the panel, so hiding the panel also hides every child of slotParent.
        inventoryUI.slotParent = Make("Slots", inventoryUI.inventoryPanel.transform).transform;
        Inactive(inventoryUI.inventoryPanel);
        input.inventoryUI = inventoryUI;
        // Because Inactive returns the object, the win panel is made, hidden and assigned in one
        // expression.
        input.winPanel = Inactive(Make("WinPanel", uiObject.transform));
        input.winSound = Clip("win");
        input.audioSource = uiObject.AddComponent<AudioSource>();

        // Ids run from 1 to 5, and Stone is the only unusable item; five kinds of item meet an
        // inventory of four slots.
        Pickup("MushroomPickup", Item(1, "Mushroom", true), 5f);
        // AddComponent returns the rotation component on the hat pickup, whose Y and local fields
        // are set next.
        var hat = Pickup("HatPickup", Item(2, "Hat", true), 10f).AddComponent<FSP_ContinuousRotation>();
        hat.Y = 90f;
        hat.local = true;
        Pickup("MapPickup", Item(3, "Map", true), 15f);
        Pickup("RingPickup", Item(4, "DavutRing", true), 20f);
        Pickup("StonePickup", Item(5, "Stone", false), 25f);

        Add<AudioManager>("AudioManager");
        // The zones are 10 apart on x: forest and cave are 60-second looping music, and the bell
        // is a 2-second clip played once.
        Zone("ForestZone", AudioType.Music, Clip("forest", 60f), true, 10f);
        Zone("CaveZone", AudioType.Music, Clip("cave", 60f), true, 20f);
        Zone("BellZone", AudioType.OneShot, Clip("bell", 2f), false, 30f);

        Add<TextMeshProUGUI>("TimeScaleText").gameObject.AddComponent<AdjustTimeScale>();

        var tutorialObject = Make("Tutorial");
        Transform tutorialRoot = tutorialObject.transform;
        var tutorial = tutorialObject.AddComponent<StepByStepTutorial>();
        tutorial.tutorialPanel = Make("TutorialPanel", tutorialRoot);
        Transform panel = tutorial.tutorialPanel.transform;
        // Three steps: W and Space name keys, while the mouse step uses KeyCode.None and is the
        // only one carrying reward text.
        tutorial.tutorialSteps = new List<TutorialStep>
        {
            new TutorialStep { inputName = "W", key = KeyCode.W, icon = Add<Image>("WIcon", panel), description = "Press W to walk." },
            new TutorialStep { inputName = "Mouse", key = KeyCode.None, icon = Add<Image>("MouseIcon", panel), description = "Swipe the mouse sideways to look around.", tutorialquestRewardElement = "You found a torch!" },
            new TutorialStep { inputName = "Space", key = KeyCode.Space, icon = Add<Image>("SpaceIcon", panel), description = "Press Space to jump." },
        };
        tutorial.descriptionText = Add<TextMeshProUGUI>("TutorialText", panel);
        tutorial.rewardPanel = Make("RewardPanel", tutorialRoot);
        tutorial.rewardResultText = Add<TextMeshProUGUI>("RewardText", tutorial.rewardPanel.transform);
        // The reward and quest panels are hidden only after their texts exist, so those texts
        // start hidden too.
        Inactive(tutorial.rewardPanel);
        tutorial.secondQuestPanel = Make("QuestPanel", tutorialRoot);
        tutorial.secondQuestText = Add<TextMeshProUGUI>("QuestText", tutorial.secondQuestPanel.transform);
        Inactive(tutorial.secondQuestPanel);
        tutorial.questElementsText = new[] { "Find the mushroom.", "Find the hat.", "Find the ring." };
        // The quest buttons sit under the tutorial root and call the tutorial's methods directly.
        Button("NextQuestButton", tutorialRoot, tutorial.NextButtonOnClick);
        Button("PreviousQuestButton", tutorialRoot, tutorial.PreviousButtonOnClick);
        Button("CancelQuestButton", tutorialRoot, tutorial.CancelQuestPanelOnClick);

        Add<PerformanceDisplay>("PerformanceDisplay");
        // The crate at x 1 is on layer 8, the one bit set in pushLayers, and carries a Rigidbody
        // and a Collider.
        var crate = Make("Crate", null, 1f, 0f, 0f);
        crate.layer = 8;
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<Collider>();
        // A Spider-tagged body at x 3 in GoatScene, apart from the spider prefab that Level
        // builds.
        var spiderBody = Make("SpiderBody", null, 3f, 0f, 0f);
        spiderBody.tag = "Spider";
        spiderBody.AddComponent<Rigidbody>();
        spiderBody.AddComponent<Collider>();
    }

    /// <summary>A selectable character prefab with its bones under Root along the generator's paths.</summary>
    static GameObject Character(string name, bool vampire)
    {
        // The prefab is tagged Player like Ch40, and its non-public _animator field is set to the
        // Animator on the same object.
        var go = Host.Prefab(Make(name));
        go.tag = "Player";
        var animator = go.AddComponent<Animator>();
        Set(go.AddComponent<CharacterAnimationController>(), "_animator", animator);
        go.AddComponent<PlayerHealth>();
        go.AddComponent<PlayerDeathHandler>();
        go.AddComponent<CharacterController>();
        go.AddComponent<StarterAssetsInputs>();
        go.AddComponent<ThirdPersonController>();
        // Root is the single child that holds the whole skeleton; the generator's skeletonRoot
        // points to it below.
        Transform root = Make("Root", go.transform).transform;
        // Only the body folder differs: "Geometry/VampireBody/mixamorig:Hips" for the vampire,
        // "Geometry/Body/mixamorig:Hips" otherwise.
        string hips = "Geometry/" + (vampire ? "VampireBody" : "Body") + "/mixamorig:Hips";
        string spine = hips + "/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2";
        // Per side, an arm chain ends at the hand and a leg chain at the toe base; the first arm
        // builds the spine prefix, and the second arm and the neck reuse it.
        foreach (string side in new[] { "Left", "Right" })
        {
            Bone(root, $"{spine}/mixamorig:{side}Shoulder/mixamorig:{side}Arm/mixamorig:{side}ForeArm/mixamorig:{side}Hand");
            Bone(root, $"{hips}/mixamorig:{side}UpLeg/mixamorig:{side}Leg/mixamorig:{side}Foot/mixamorig:{side}ToeBase");
        }
        Bone(root, spine + "/mixamorig:Neck/mixamorig:Head");
        // Both generator types get the same skeletonRoot, and a neckY of 0.25, equal to the
        // spacing Bone puts between bones.
        if (vampire)
        {
            var generator = go.AddComponent<VampireCharGenerator>();
            generator.skeletonRoot = root;
            generator.neckY = 0.25f;
        }
        else
        {
            var generator = go.AddComponent<CharacterGenerator>();
            generator.skeletonRoot = root;
            generator.neckY = 0.25f;
        }
        return go;
    }

    /// <summary>Makes the missing bones of a path, each 0.25 above its parent.</summary>
    static void Bone(Transform root, string path)
    {
        // Transform.Find with a plain name checks direct children, so an existing part is reused
        // and a missing one created; from Root, Geometry sits at 0.25, Hips at 0.75 and Head at
        // 2.0.
        foreach (string part in path.Split('/'))
            root = root.Find(part) ?? Make(part, root, 0f, 0.25f, 0f).transform;
    }

    static void MainMenu()
    {
        // CharacterSelectionData keeps its first instance across loads, so opening MainMenu again
        // adds a copy that destroys itself in Awake.
        Add<CharacterSelectionData>("CharacterSelectionData");
        var selectionObject = Make("CharacterSelection");
        var selection = selectionObject.AddComponent<CharacterSelectionSystem>();
        // Two choices, the vampire at x 1 and the plain body at x -1, both turned 180 degrees
        // about y; each gets its own prefab from Character.
        selection.characters = new[]
        {
            new CharacterSelectionSystem.CharacterData { characterName = "Vampire", characterDescription = "Quick and pale.", characterPrefab = Character("Vampire", true), characterOffset = new Vector3(1f, 0f, 0f), characterRotation = new Vector3(0f, 180f, 0f) },
            new CharacterSelectionSystem.CharacterData { characterName = "Body", characterDescription = "Strong and plain.", characterPrefab = Character("Body", false), characterOffset = new Vector3(-1f, 0f, 0f), characterRotation = new Vector3(0f, 180f, 0f) },
        };
        selection.spawnLocation = Make("SpawnLocation", null, 0f, 0f, 5f).transform;
        selection.characterPanel = Make("CharacterPanel");
        Transform panel = selection.characterPanel.transform;
        selection.title = Add<Text>("Title", panel);
        selection.description = Add<Text>("Description", panel);
        selection.navigationDetails = Add<Text>("Navigation", panel);
        selection.loadingPanel = Inactive(Make("LoadingPanel"));
        // Navigate receives -1 from the previous button and +1 from the next.
        Button("PrevButton", panel, () => selection.Navigate(-1));
        Button("NextButton", panel, () => selection.Navigate(1));
        Button("PlayButton", panel, selection.OnPlayButtonClicked);

        var customizerObject = Make("Customizer");
        Transform customizer = customizerObject.transform;
        // The customizer is assigned to the selection system in the same statement that creates
        // it.
        var ui = selection.uiCustomizer = customizerObject.AddComponent<UICharacterCustomizer>();
        // The arm, hip and belly sliders run from 0.7 to 1, while the head slider starts at 0.8.
        ui.armSizeXSlider = Slider("ArmSizeX", customizer, 0.7f, 1f);
        ui.armSizeYSlider = Slider("ArmSizeY", customizer, 0.7f, 1f);
        ui.armSizeZSlider = Slider("ArmSizeZ", customizer, 0.7f, 1f);
        ui.hipSizeXYZ = Slider("HipSize", customizer, 0.7f, 1f);
        ui.SpineBellySize = Slider("SpineBellySize", customizer, 0.7f, 1f);
        ui.headSizeSlider = Slider("HeadSize", customizer, 0.8f, 1f);
        ui.applyButton = Add<Button>("ApplyButton", customizer);
    }

    /// <summary>Level1, or without its initializer and with a Player of its own, GamePlayFirstScene.</summary>
    static void Level(bool initializer)
    {
        Transform spawn = Make("SpawnPoint").transform;
        // Only Level1 gets GamePlayInitializer; in both variants the initializer or the UI manager
        // shares this one SpawnPoint at the origin.
        if (initializer) Add<GamePlayInitializer>("GamePlayInitializer").spawnPoint = spawn;
        else
        {
            // GamePlayFirstScene's own Player carries health, death handling, a
            // CharacterController, an Animator and inputs, but no ThirdPersonController and no
            // generator.
            var player = Make("Player");
            player.tag = "Player";
            player.AddComponent<PlayerHealth>();
            player.AddComponent<PlayerDeathHandler>();
            player.AddComponent<CharacterController>();
            player.AddComponent<Animator>();
            player.AddComponent<StarterAssetsInputs>();
        }

        var uiObject = Make("GameUIManager");
        var ui = uiObject.AddComponent<GameUIManager>();
        ui.spawnPoint = spawn;
        ui.deathPanel = Make("DeathPanel", uiObject.transform);
        ui.tutorialPanel = Make("TutorialPanel", uiObject.transform);
        ui.healthSlider = Add<Slider>("HealthSlider", uiObject.transform);
        ui.fillImage = Add<Image>("Fill", ui.healthSlider.transform);
        // The health colour runs from red at 0 to green at 1.
        ui.healthColorGradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) } };
        Button("RestartButton", ui.deathPanel.transform, ui.RestartGame);
        Button("MainMenuButton", ui.deathPanel.transform, ui.ReturnToMainMenu);
        // The death panel is hidden after its restart and main-menu buttons are wired.
        Inactive(ui.deathPanel);

        // One spider prefab feeds both the pool and the spawner.
        var spider = Host.Prefab(Make("Spider"));
        spider.tag = "Spider";
        var spiderScript = spider.AddComponent<SpiderScript>();
        spiderScript.damageIndicatorPrefab = Indicator();
        spiderScript.attackSound = Clip("bite");
        spider.AddComponent<NavMeshAgent>();
        spider.AddComponent<Animator>();
        spider.AddComponent<AudioSource>();
        spider.AddComponent<Collider>();
        spider.AddComponent<Rigidbody>();
        var pool = Add<SpiderPool>("SpiderPool");
        pool.spiderPrefab = spider;
        // The pool holds 20 spiders, and the spawner at x 20 uses groups of 3 within a radius of
        // 10.
        pool.poolSize = 20;
        var spawner = Make("SpiderSpawner", null, 20f, 0f, 0f).AddComponent<SpiderSpawner>();
        spawner.spiderPrefab = spider;
        spawner.spiderPool = pool;
        spawner.groupSize = 3;
        spawner.spawnRadius = 10f;
        // The pool gets another indicator prefab, separate from the spider's.
        Add<DamageIndicatorPool>("DamageIndicatorPool").damageIndicatorPrefab = Indicator();
        // The returned asset is not kept here; only the InventoryManager created inside Inventory
        // holds it.
        Inventory();
    }
}
