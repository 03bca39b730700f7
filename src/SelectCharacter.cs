using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectCharacter : MonoBehaviour
{
    [Serializable]
    public class Character
    {
        public string id;
        public Transform prefab;
        public Sprite avatar;
    }

    public List<Character> characters = new List<Character>();
    public static SelectCharacter Instance;

    /// <summary>
    /// Kept in PlayerPrefs; the first character's id until one is chosen.
    /// </summary>
    public string CurrentCharacter
    {
        get { return PlayerPrefs.GetString("CurrentCharacter", characters[0].id); }
        set { PlayerPrefs.SetString("CurrentCharacter", value); }
    }

    void Awake()
    {
        Instance = this;
    }

    public Character GetCurrentChar()
    {
        return characters.Find(c => c.id == CurrentCharacter);
    }
}
