// The host's part, which Unity plays for the game: it places the level's objects and prefabs, then
// plays frames and passes on the player's input, contacts and clicks as typed lines (see README.md).
using System;
using System.Globalization;
using System.Linq;
using MainCharacter;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Program
{
    const float Frame = 0.02f;

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static SelectCharacter.Character Character(string id)
    {
        var root = Engine.Prefab(id);
        root.AddComponent<Collider>();
        root.AddComponent<Rigidbody>();
        root.AddComponent<ThirdPersonUserControl>();
        var character = root.AddComponent<ThirdPersonCharacter>();
        character.weapons = new[] { Child(root, "Pistol"), Child(root, "BigGun") };
        character.weapons[1].SetActive(false);
        root.AddComponent<CharLife>();
        root.AddComponent<CharParameters>();
        root.AddComponent<FireExtinguisherController>().water = Child(root, "Water");
        Child(root, "Body").AddComponent<Rigidbody>().transform.position = new Vector3(0, 1, 0);
        return new SelectCharacter.Character { id = id, prefab = root.transform, avatar = new Sprite { name = id + "Avatar" } };
    }

    static T Quest<T, TTrigger>(string name, string trigger) where T : BaseQuest, new() where TTrigger : MonoBehaviour, new()
    {
        var quest = new GameObject(name).AddComponent<T>();
        quest.progress = quest.gameObject.AddComponent<Text>();
        Child(quest.gameObject, trigger).AddComponent<TTrigger>();
        return quest;
    }

    /// <summary>
    /// Places the level's objects as Unity does when it loads the scene; they start on the first frame.
    /// </summary>
    public static void Build()
    {
        var panel = Engine.Prefab("MultiplayerPanel");
        panel.AddComponent<Canvas>();
        panel.AddComponent<MultiplayerPanel>();
        Engine.Prefab("SuperGun").AddComponent<EnablesSuperGun>();
        var portal = Engine.Prefab("Portal");
        portal.transform.position = new Vector3(10, 0, 5);
        portal.AddComponent<NewCharacter>().SpawnChar = portal.transform;

        var select = new GameObject("SelectCharacter").AddComponent<SelectCharacter>();
        select.characters.Add(Character("Fireman"));
        select.characters.Add(Character("Soldier"));

        var spawner = new GameObject("Spawner");
        spawner.AddComponent<MeshRenderer>();
        var spawn = Child(spawner, "SpawnPoint");
        spawn.transform.position = new Vector3(2, 0, 3);
        spawn.transform.forward = new Vector3(1, 0, 0);
        spawn.AddComponent<MeshRenderer>();
        Child(spawner, "SpawnPoint2").AddComponent<MeshRenderer>();
        spawner.AddComponent<ChangeCharacter>().SpawnChar = spawn.transform;
        new GameObject("Camera").AddComponent<CameraFollowChar>();

        var hud = new GameObject("HUD");
        var health = Child(hud, "HealthBar");
        health.AddComponent<Image>();
        health.AddComponent<LifeIndicator>();
        var stamina = Child(hud, "StaminaBar");
        stamina.AddComponent<Image>();
        stamina.AddComponent<StaminaIndicator>();
        var avatar = Child(hud, "Avatar");
        avatar.AddComponent<AutoReplaceUserSprite>();
        Child(avatar, "Picture").AddComponent<Image>().sprite = new Sprite { name = "user" };

        var achievements = new GameObject("Achievements").AddComponent<AchievementsUI>();
        var profile = Child(achievements.gameObject, "Profile");
        profile.SetActive(false);
        profile.AddComponent<Canvas>();
        achievements.profileWindow = profile.AddComponent<BaseWindow>();
        achievements.profileText = profile.AddComponent<Text>();

        new GameObject("Shop").AddComponent<ShopListener>();
        Quest<BaseQuest, TriggerAddShotgun>("RifleQuest", "Rifle");
        Quest<BaseQuest, TriggerBomb>("BombQuest", "Bomb");
        Quest<FireManQuestController, NextStepQuest>("FireQuest", "House").peopleToSave = 2;
        new GameObject("KillQuest").AddComponent<SearchQuest_ILovekill>().idChar = "Fireman";
    }

    static string Status()
    {
        var hero = CharParameters.inst;
        var camera = GameObject.Find("Camera").transform.position;
        var quests = new[] { "RifleQuest", "BombQuest", "FireQuest", "KillQuest" }.Select(name =>
        {
            var quest = GameObject.Find(name);
            return name + ": " + (quest ? (quest.GetComponent<Text>() ? quest.GetComponent<Text>().text : null) ?? "open" : "gone");
        });
        return $"{SelectCharacter.Instance.CurrentCharacter} health {GameObject.Find("HealthBar").GetComponent<Image>().fillAmount:0.##} " +
            $"stamina {GameObject.Find("StaminaBar").GetComponent<Image>().fillAmount:0.##} level {hero.Level} xp {hero.Expirence} " +
            $"gold {hero.Money} points {hero.ExpirencePoints} ak47 {hero.InventarAk47} rounds {hero.InventarPatronsVintovka} " +
            $"weapon {hero.tpc.weapons.First(w => w.activeSelf).name} camera ({camera.x:0.#}, {camera.y:0.#}, {camera.z:0.#}) | " +
            string.Join(" | ", quests);
    }

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        Engine.Step(Frame);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
            float seconds;
            if (float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                for (int i = 1; i < Math.Round(seconds / Frame); i++)
                    Engine.Step(Frame);
            else if (words[0] == "press")
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
            else if (words[0] == "enter" || words[0] == "exit")
                target?.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", CharParameters.inst.GetComponent<Collider>());
            else if (words[0] == "click")
                target?.SendMessage(words[2]);
            else if (words[0] == "spawn")
                UnityEngine.Object.Instantiate(Resources.Load<Transform>(words[1]));
            else if (words[0] == "destroy")
                UnityEngine.Object.Destroy(target);
            else if (words[0] == "leaderboard")
                MultiplayerPanel.ShowLeaderboard();
            else
                Console.WriteLine("Unknown line: " + line);
            Engine.Step(Frame);
            Console.WriteLine(Status());
        }
        PlayerPrefs.Save();
    }
}
