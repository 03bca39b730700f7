/*
 * Builds the example's level, advances frames with Engine.Step and checks the observable results:
 * character spawning and swapping, camera following, saved stats, HUD bars, the leaderboard panel,
 * quests and shop purchases. Much of the checked state is static (singletons, events, PlayerPrefs,
 * Shop.Paid), so the constructor resets the engine and prefs before each test, and parallel runs
 * are disabled for the whole assembly. Helpers find the one controlled hero and send it trigger
 * messages. They also capture Console output and compare vectors to three decimal places.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MainCharacter;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's level, the scripts joined as the game joins them, and plays its
// frames with the engine stand-in.
public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this reset runs before each one and no scene
    /// objects or saved keys carry over.
    /// </summary>
    public GameTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Build only creates the level. The 0.02 s step runs the first frame so that start-up code has
    /// finished. CameraIgnoresADisabledControl calls Build without this step so it can change the
    /// prefab before that frame.
    /// </summary>
    static void LoadLevel()
    {
        Program.Build();
        Engine.Step(0.02f);
    }

    static GameObject Hero
    {
        // Single throws when there are no controls or more than one, so each use also checks that
        // exactly one controlled character exists.
        get { return Object.FindObjectsOfType<ThirdPersonUserControl>().Single().gameObject; }
    }

    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static void Touch(string name, string message = "OnTriggerEnter")
    {
        // Passes the hero's collider as the message argument, the way a physics trigger enter or
        // exit would. The message defaults to OnTriggerEnter.
        GameObject.Find(name).SendMessage(message, Hero.GetComponent<Collider>());
    }

    static StringWriter Log()
    {
        var log = new StringWriter();
        // Redirects Console for the rest of the test. The returned writer collects everything
        // written after this call, and the tests search it for text.
        Console.SetOut(log);
        return log;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Precision 3 compares the values after rounding to three decimal places.
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    [Fact]
    public void SelectedCharacterAppearsAtTheSpawnPoint()
    {
        int changes = 0;
        // One delegate counts both static events, and loading should raise them twice in total. It
        // is unsubscribed before the asserts so the handler does not outlive the test.
        Action count = () => changes++;
        ChangeCharacter.ChangeChar += count;
        StaticParams.onCharChanged += count;
        LoadLevel();
        ChangeCharacter.ChangeChar -= count;
        StaticParams.onCharChanged -= count;

        Assert.Equal("Fireman", Hero.name);
        // The hero must be a spawned copy, not the prefab object itself.
        Assert.NotSame(SelectCharacter.Instance.characters[0].prefab.gameObject, Hero);
        Near(new Vector3(2, 0, 3), Hero.transform.position);
        // After spawning, none of the three spawn markers may have a MeshRenderer.
        Assert.All(new[] { "Spawner", "SpawnPoint", "SpawnPoint2" }, n => Assert.Null(Find<MeshRenderer>(n)));
        Assert.Equal(2, changes);
        Assert.Equal(0, StaticParams.GetCharID());
    }

    [Fact]
    public void PortalSwapsToTheOtherCharacterAtItsPlace()
    {
        LoadLevel();
        var old = Hero;
        // Instantiating the portal prefab performs the swap. The step lets the old hero's
        // destruction complete, and Unity's overloaded == reports destroyed objects as null.
        Object.Instantiate(Resources.Load<NewCharacter>("Portal"));
        Engine.Step(0.02f);

        Assert.True(old == null);
        Assert.Equal("Soldier", Hero.name);
        Assert.Equal("Soldier", SelectCharacter.Instance.CurrentCharacter);
        Near(new Vector3(10, 0, 5), Hero.transform.position);
        Assert.Equal(1, StaticParams.GetCharID());
    }

    [Fact]
    public void CameraFollowsTheControlledCharacter()
    {
        LoadLevel();
        // A second frame is needed before the camera is expected at the hero's second child
        // Rigidbody plus (-3, 1, 0), looking along +x.
        Engine.Step(0.02f);
        var camera = GameObject.Find("Camera").transform;

        Near(Hero.transform.GetComponentsInChildren<Rigidbody>()[1].position + new Vector3(-3, 1, 0), camera.position);
        Assert.True(camera.forward.x > 0.9f);
    }

    [Fact]
    public void CameraIgnoresADisabledControl()
    {
        Program.Build();
        // The control is disabled on the prefab before the first frame, so the camera is expected
        // to find no target even after two frames.
        SelectCharacter.Instance.characters[0].prefab.GetComponent<ThirdPersonUserControl>().enabled = false;
        Engine.Step(0.02f);
        Engine.Step(0.02f);

        Assert.Null(Find<CameraFollowChar>("Camera").target);
    }

    [Fact]
    public void SavedStatsLoadClampedDriveTheCharacterAndPersist()
    {
        // Saved max speed 5 loads as 2 and feeds the animation multiplier. Stamina 3 is kept.
        // Health 2 gives 200 lives, that is 100 per point. Strength has no saved key and defaults
        // to 1.
        PlayerPrefs.SetFloat("max_speedWhiteMan", 5);
        PlayerPrefs.SetFloat("max_staminaWhiteMan", 3);
        PlayerPrefs.SetFloat("max_healthWhiteMan", 2);
        LoadLevel();
        var stats = CharParameters.inst;
        Assert.Equal(2f, stats.Max_speed);
        Assert.Equal(1f, stats.Max_strangth);
        Assert.Equal(2f, stats.tpc.m_AnimSpeedMultiplier);
        Assert.Equal(3f, stats.tpc.staminaMaxParam);
        Assert.Equal(200f, stats.clf.lifes);

        // Setting Max_strangth is pushed straight into the controller's strength parameter.
        stats.Max_strangth = 4;
        Assert.Equal(4f, stats.tpc.strangthParam);
        stats.InventarAids = 2;
        // No explicit save is called here. A ten-second frame is enough for the aids count to
        // reach PlayerPrefs.
        Engine.Step(10);
        Assert.Equal(2, PlayerPrefs.GetInt("inventarAidsWhiteMan"));

        stats.InventarKnife = 1;
        stats.ForceToSave();
        // ForceToSave writes immediately, and a freshly added CharParameters reads the saved
        // strength and knife count back.
        var reloaded = new GameObject("Reloaded").AddComponent<CharParameters>();
        Assert.Equal(4f, reloaded.Max_strangth);
        Assert.Equal(1, reloaded.InventarKnife);

        AchievementsManager.AddGold(100);
        // Money sets gold rather than adding to it: 100 added, then Money = 150, leaves exactly
        // 150.
        stats.Money = 150;
        Assert.Equal(150, AchievementsManager.CurrentGold);
    }

    [Fact]
    public void KeyOGivesXpAndLevelUpSavesFivePoints()
    {
        LoadLevel();
        // Each O press grants XP on the following frame. After two presses the hero is level 2
        // with 5 experience points, which are also saved under the prefs key.
        Engine.Press(KeyCode.O);
        Engine.Step(0.02f);
        Engine.Press(KeyCode.O);
        Engine.Step(0.02f);

        Assert.Equal(2, CharParameters.inst.Level);
        Assert.Equal(5, CharParameters.inst.ExpirencePoints);
        Assert.Equal(5, PlayerPrefs.GetInt("expirencePointsWhiteMan"));
    }

    [Fact]
    public void AddXpRaisesLevelUpOncePerLevelGained()
    {
        var levels = new List<int>();
        Action<int> record = levels.Add;
        AchievementsManager.OnLevelUp += record;
        // A total of 900 + 2200 = 3100 XP raises OnLevelUp once for each level crossed, with
        // levels 2, 3 and 4 in order. One AddXP call can therefore raise it more than once.
        AchievementsManager.AddXP(900);
        AchievementsManager.AddXP(2200);
        AchievementsManager.OnLevelUp -= record;

        Assert.Equal(new[] { 2, 3, 4 }, levels);
    }

    [Fact]
    public void HealthBarReadsTheCurrentCharacter()
    {
        LoadLevel();
        // Fill is lives over 100: 50 lives gives 0.5. After the portal swap, two frames are needed
        // before the bar reads the new, full-health character.
        CharParameters.inst.clf.lifes = 50;
        Engine.Step(0.1f);
        Assert.Equal(0.5f, Find<Image>("HealthBar").fillAmount);

        Object.Instantiate(Resources.Load<NewCharacter>("Portal"));
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(1f, Find<Image>("HealthBar").fillAmount);
    }

    [Fact]
    public void StaminaBarShowsStaminaOfItsMaximum()
    {
        LoadLevel();
        // With a maximum of 4, a fill of 0.25 means the current stamina is 1, so fill is current
        // over maximum.
        CharParameters.inst.tpc.staminaMaxParam = 4;
        Engine.Step(0.1f);

        Assert.Equal(0.25f, Find<Image>("StaminaBar").fillAmount);
    }

    [Fact]
    public void AvatarFollowsTheSelectedCharacter()
    {
        LoadLevel();
        Assert.Equal("FiremanAvatar", Find<Image>("Picture").sprite.name);

        Object.Instantiate(Resources.Load<NewCharacter>("Portal"));
        // The avatar switches during the portal's instantiation, with no frame stepped in between.
        Assert.Equal("SoldierAvatar", Find<Image>("Picture").sprite.name);
    }

    [Fact]
    public void AvatarMatchesFindUserSpriteInsteadOfTheName()
    {
        Program.Build();
        var face = new Sprite { name = "face" };
        var marked = new GameObject("Marked");
        marked.transform.SetParent(GameObject.Find("Avatar").transform);
        marked.AddComponent<Image>().sprite = face;
        // The marker is matched by sprite reference, not by name. Only the child Image holding
        // that exact sprite gets the character avatar, and Picture keeps its "user" sprite.
        Find<AutoReplaceUserSprite>("Avatar").findUserSprite = face;
        Engine.Step(0.02f);

        Assert.Equal("FiremanAvatar", marked.GetComponent<Image>().sprite.name);
        Assert.Equal("user", Find<Image>("Picture").sprite.name);
    }

    [Fact]
    public void LeaderboardShowsOnTopPausedAndEscapeClosesItOnlyOnTop()
    {
        LoadLevel();
        // Showing the panel instantiates a copy of the prefab, pauses time with timeScale 0 and
        // sorts its canvas above every other canvas.
        MultiplayerPanel.ShowLeaderboard();
        var panel = MultiplayerPanel.Instance;
        var canvas = panel.GetComponent<Canvas>();
        Assert.NotSame(Resources.Load<MultiplayerPanel>("MultiplayerPanel"), panel);
        Assert.Equal(0f, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<Canvas>(), c => Assert.True(c == canvas || c.sortingOrder < canvas.sortingOrder));

        // A duplicate panel plus a canvas brought to the front by UIManager means Escape must not
        // close the original. Only the original panel may remain afterwards.
        Object.Instantiate(Resources.Load<MultiplayerPanel>("MultiplayerPanel"));
        var other = new GameObject("Window").AddComponent<Canvas>();
        UIManager.SetToFront(other);
        Engine.Press(KeyCode.Escape);
        Engine.Step(0.02f);
        Assert.Same(panel, Object.FindObjectsOfType<MultiplayerPanel>().Single());

        // Once the front canvas is removed from UIManager, the panel is on top again and Escape
        // destroys it.
        UIManager.Remove(other);
        Engine.Press(KeyCode.Escape);
        Engine.Step(0.02f);
        Assert.True(MultiplayerPanel.Instance == null);

        MultiplayerPanel.ShowLeaderboard();
        // CloseLeaderBoard takes effect by the next frame, leaving no panel objects.
        MultiplayerPanel.CloseLeaderBoard();
        Engine.Step(0.02f);
        Assert.Empty(Object.FindObjectsOfType<MultiplayerPanel>());
    }

    [Fact]
    public void LeaderboardWithoutItsPrefabLogsAnError()
    {
        var log = Log();
        // No level is built here, so ShowLeaderboard is expected to log the missing-prefab error
        // and leave Instance null.
        MultiplayerPanel.ShowLeaderboard();

        Assert.Contains("Error: [MultiplayerPanel] Missing prefab", log.ToString());
        Assert.True(MultiplayerPanel.Instance == null);
    }

    [Fact]
    public void SharingPassesTheScore()
    {
        LoadLevel();
        MultiplayerPanel.ShowLeaderboard();
        // The score is set after the panel opens, and Sharing logs it as both the user's score and
        // the in-game score.
        Multiplayer.Users.ScoreRealUser = 42;
        var log = Log();
        GameObject.Find("MultiplayerPanel").SendMessage("Sharing");

        Assert.Contains("[SharingUI] Your score 42 | My score in this game 42", log.ToString());
    }

    [Fact]
    public void ProfileWindowOpensInFrontOfThePanelWithLevelXpAndGold()
    {
        LoadLevel();
        // 1500 XP is level 2. The profile text lists level, XP and gold on separate lines and
        // sorts in front of the panel.
        AchievementsManager.AddXP(1500);
        AchievementsManager.AddGold(30);
        MultiplayerPanel.ShowLeaderboard();
        GameObject.Find("MultiplayerPanel").SendMessage("AchievementsButton");

        Assert.True(Find<Canvas>("Profile").sortingOrder > MultiplayerPanel.Instance.GetComponent<Canvas>().sortingOrder);
        Assert.Equal("Level 2\nXP 1500\nGold 30", Find<Text>("Profile").text);
    }

    [Fact]
    public void SuperGunIsHeldWhileItsObjectLives()
    {
        LoadLevel();
        // This is the current hero's weapon list. Index 1 is held while a SuperGun object exists,
        // and index 0 comes back when it is destroyed.
        var weapons = CharParameters.inst.tpc.weapons;
        var gun = Object.Instantiate(Resources.Load<EnablesSuperGun>("SuperGun"));
        Engine.Step(0.02f);
        Assert.True(weapons[1].activeSelf);
        Assert.False(weapons[0].activeSelf);

        Object.Destroy(gun.gameObject);
        Engine.Step(0.02f);
        Assert.True(weapons[0].activeSelf);
        Assert.False(weapons[1].activeSelf);

        // A swap while the gun lives leaves the new character's weapon alone.
        gun = Object.Instantiate(Resources.Load<EnablesSuperGun>("SuperGun"));
        Engine.Step(0.02f);
        Object.Instantiate(Resources.Load<NewCharacter>("Portal"));
        Engine.Step(0.02f);
        Object.Destroy(gun.gameObject);
        Engine.Step(0.02f);
        // CharParameters.inst is read again because after the swap it refers to the new character,
        // whose default weapon must stay active.
        Assert.True(CharParameters.inst.tpc.weapons[0].activeSelf);
    }

    [Fact]
    public void RiflePickupGivesTheAk47OnceAndRoundsEachTime()
    {
        LoadLevel();
        var quest = GameObject.Find("RifleQuest");
        var stats = CharParameters.inst;
        // The first pickup sets one AK47, adds 10000 rounds and hides the quest. After
        // reactivation, a second pickup keeps the count of 2 and adds another 10000.
        Touch("Rifle");
        Assert.Equal(1, stats.InventarAk47);
        Assert.Equal(10000, stats.InventarPatronsVintovka);
        Assert.False(quest.activeSelf);

        quest.SetActive(true);
        stats.InventarAk47 = 2;
        Touch("Rifle");
        Assert.Equal(2, stats.InventarAk47);
        Assert.Equal(20000, stats.InventarPatronsVintovka);
    }

    [Fact]
    public void QuestTriggersIgnoreAColliderWithoutAnEnabledControl()
    {
        LoadLevel();
        var stranger = new GameObject("Stranger");
        var collider = stranger.AddComponent<Collider>();
        stranger.AddComponent<ThirdPersonUserControl>().enabled = false;
        foreach (var trigger in new[] { "Rifle", "Bomb", "House" })
            GameObject.Find(trigger).SendMessage("OnTriggerEnter", collider);
        Engine.Step(1.5f);

        Assert.Equal(0, CharParameters.inst.InventarPatronsVintovka);
        Assert.Null(Find<Text>("BombQuest").text);
        Assert.Null(Find<Text>("FireQuest").text);
    }

    [Fact]
    public void BombQuenchingCountsWhileInsideStopsWithTheExtinguisherAndCompletes()
    {
        LoadLevel();
        var quest = GameObject.Find("BombQuest");
        var water = CharParameters.inst.GetComponent<FireExtinguisherController>().water;
        // A second enter does not double the rate: 2 s inside gives 6 %, so 3 % per second.
        // Exiting switches the water off and freezes the count.
        Touch("Bomb");
        Touch("Bomb");
        Engine.Step(1);
        Engine.Step(1);
        Assert.Equal("6 %", quest.GetComponent<Text>().text);

        Touch("Bomb", "OnTriggerExit");
        Engine.Step(3);
        Assert.False(water.activeSelf);
        Assert.Equal("6 %", quest.GetComponent<Text>().text);

        // Leaving without an enabled extinguisher stops the count too.
        Touch("Bomb");
        Engine.Step(1);
        // With the extinguisher disabled, one more second (9 %) is counted, then the exit stops
        // it.
        CharParameters.inst.GetComponent<FireExtinguisherController>().enabled = false;
        Touch("Bomb", "OnTriggerExit");
        Engine.Step(3);
        Assert.Equal("9 %", quest.GetComponent<Text>().text);

        Touch("Bomb");
        // 9 + 30 × 3 = 99 %, with the quest still active. One more second reaches 100 % and hides
        // it.
        for (int i = 0; i < 30; i++)
            Engine.Step(1);
        Assert.Equal("99 %", quest.GetComponent<Text>().text);
        Assert.True(quest.activeSelf);
        Engine.Step(1);
        Assert.Equal("100 %", quest.GetComponent<Text>().text);
        Assert.False(quest.activeSelf);
    }

    [Fact]
    public void FireQuestCountsEachPersonAndCompletesWithTheLast()
    {
        LoadLevel();
        var quest = GameObject.Find("FireQuest");
        Touch("House");
        // Each touch rescues one of two people. The second touch completes the quest and hides it.
        Assert.Equal("1 / 2", quest.GetComponent<Text>().text);
        Assert.True(quest.activeSelf);

        Touch("House");
        Assert.Equal("2 / 2", quest.GetComponent<Text>().text);
        Assert.False(quest.activeSelf);
    }

    [Theory]
    [InlineData("Fireman", false)]
    [InlineData("Soldier", true)]
    public void KillQuestIsAbsentOnlyForItsCharacter(string character, bool stays)
    {
        // The saved current character decides whether KillQuest exists after loading: it is gone
        // for Fireman and kept for Soldier.
        PlayerPrefs.SetString("CurrentCharacter", character);
        LoadLevel();

        Assert.Equal(stays, GameObject.Find("KillQuest") != null);
    }

    [Fact]
    public void PurchasesCreditTheBuyerOnlyWhenPaid()
    {
        LoadLevel();
        var gold = new ShopItem { id = "Gold1", name = "Gold", buyCount = 100, maxCount = 1000 };
        // Shop.Paid is static, so it is reset in finally. Until it is set, Buy credits nothing.
        Shop.Buy(gold);
        Assert.Equal(0, AchievementsManager.CurrentGold);

        Shop.Paid = true;
        try
        {
            Shop.Buy(gold);
            Assert.Equal(100, AchievementsManager.CurrentGold);
            // An unknown id credits no gold.
            Shop.Buy(new ShopItem { id = "Unknown", name = "Unknown", buyCount = 5 });
            Assert.Equal(100, AchievementsManager.CurrentGold);
            // The banner purchase stores a round-trip UTC timestamp about seven days ahead, and
            // only under the banner key. The 6.99-day lower bound allows for the time that passes
            // between the purchase and this check.
            Shop.Buy(new ShopItem { id = "RemoveBannerAdsWeek", name = "No banners", buyCount = 1 });
            var until = DateTime.Parse(PlayerPrefs.GetString("AdsDisabledUntilBanner", null), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            Assert.InRange(until - DateTime.UtcNow, TimeSpan.FromDays(6.99), TimeSpan.FromDays(7));
            Assert.Null(PlayerPrefs.GetString("AdsDisabledUntilInterstitial", null));
        }
        finally
        {
            Shop.Paid = false;
        }
    }

    [Fact]
    public void WindowComesToTheFrontWhenItOpens()
    {
        LoadLevel();
        new GameObject("Back").AddComponent<Canvas>().sortingOrder = 3;
        new GameObject("Front").AddComponent<Canvas>().sortingOrder = 7;
        // Opening the profile window puts it one above the highest existing order: 7 + 1 = 8.
        AchievementsUI.Instance.profileWindow.gameObject.SetActive(true);

        Assert.Equal(8, Find<Canvas>("Profile").sortingOrder);
    }
}
