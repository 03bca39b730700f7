/*
 * Holds the player character's saved stats and inventory counts. It loads them from PlayerPrefs
 * under keys suffixed with the character name and pushes the stat values onto the
 * ThirdPersonCharacter and CharLife components on the same object. Experience, level and gold are
 * not stored here; they are read from and written to AchievementsManager. Awake loads the values,
 * applies them, subscribes to level-up events and starts a repeating save. The stat setters
 * re-apply their value to the components on each assignment, and ForceToSave writes everything and
 * then calls PlayerPrefs.Save.
 */
using MainCharacter;
using UnityEngine;

public class CharParameters : MonoBehaviour
{
	public GameObject PanelNewLevel;
    public UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter tpc;
    public CharLife clf;

    /// <summary>
    /// Upgrade points granted by levelling: five are added on each level-up, and they are persisted
    /// under their own key.
    /// </summary>
    private int expirencePoints;
    /// <summary>
    /// Loaded and saved with the other values, but no shown member reads or changes it otherwise.
    /// </summary>
    private int moneyPremium;

    /// <summary>
    /// Stat multipliers. LoadParams clamps each one to a range starting at 1, so a fresh save
    /// yields 1.
    /// </summary>
    private float max_speed = 1f;
    private float max_strangth = 1f;
    private float max_stamina = 1f;
    private float max_health = 1f;
    
    private int inventarKnife = 0;
    private int inventarDEgal = 0;
    private int inventarShotgun = 0;
    private int inventarAk47 = 0;
    private int inventarRPG = 0;

    private int inventarPatronsPistol = 0;
    private int inventarPatronsShotgun = 0;
    private int inventarPatronsVintovka = 0;
    private int inventarPatronsRockets = 0;
    private int inventarArmor = 0;
    private int inventarAids = 0;
    private int inventarEnergetics = 0;
    private int inventarGrenades = 0;
    private int inventarMolotov = 0;
    
    /// <summary>
    /// Suffix for every PlayerPrefs key, so each stored value belongs to one character, e.g.
    /// "max_speedWhiteMan".
    /// </summary>
    private string charName = "WhiteMan";

	public int Expirence
	{
		get { return AchievementsManager.CurrentXP; }
	}

	public int ExpirencePoints
	{
		get { return expirencePoints; }
		set { expirencePoints = value; }
	}

	public int Level
	{
		get { return AchievementsManager.CurrentLvl; }
	}

	public int Money
	{
		get { return AchievementsManager.CurrentGold; }
		// The setter turns an absolute amount into a delta: with 100 gold, assigning 150 calls
		// AddGold(50) and assigning 80 calls AddGold(-20).
		set { AchievementsManager.AddGold(value - AchievementsManager.CurrentGold); }
	}

	public float Max_speed
	{
		get { return max_speed; }
		set { max_speed = value;
			// Assignment goes to tpc directly, so this setter relies on Awake having found the
			// component.
			tpc.m_AnimSpeedMultiplier = max_speed;
		}
	}

	public float Max_strangth
	{
		get { return max_strangth; }
		set { max_strangth = value;
			tpc.strangthParam = max_strangth;
		}
	}

	public float Max_stamina
	{
		get { return max_stamina; }
		set { max_stamina = value;
            tpc.staminaParam = max_stamina;
            tpc.staminaMaxParam = max_stamina;
        }
	}

	public float Max_health
	{
		get { return max_health; }
		set { max_health = value;
            // Health is a multiplier of 100 life units: 1 gives 100 lifes, 2.5 gives 250.
            clf.lifes = max_health * 100f;
        }
	}


	public int InventarKnife
	{
		get { return inventarKnife; }
		set { inventarKnife = value; }
	}

	public int InventarDEgal
	{
		get { return inventarDEgal; }
		set { inventarDEgal = value; }
	}

	public int InventarShotgun
	{
		get { return inventarShotgun; }
		set { inventarShotgun = value; }
	}

	public int InventarAk47
	{
		get { return inventarAk47; }
		set { inventarAk47 = value; }
	}

	public int InventarRPG
	{
		get { return inventarRPG; }
		set { inventarRPG = value; }
	}


	public int InventarPatronsPistol
	{
		get { return inventarPatronsPistol; }
		set { inventarPatronsPistol = value; }
	}

	public int InventarPatronsShotgun
	{
		get { return inventarPatronsShotgun; }
		set { inventarPatronsShotgun = value; }
	}

	public int InventarPatronsVintovka
	{
		get { return inventarPatronsVintovka; }
		set { inventarPatronsVintovka = value; }
	}

	public int InventarPatronsRockets
	{
		get { return inventarPatronsRockets; }
		set { inventarPatronsRockets = value; }
	}

	public int InventarArmor
	{
		get { return inventarArmor; }
		set { inventarArmor = value; }
	}
	
	public int InventarAids
	{
		get { return inventarAids; }
		set { inventarAids = value; }
	}
	
	public int InventarEnergetics
	{
		get { return inventarEnergetics; }
		set { inventarEnergetics = value; }
	}
	
	public int InventarGrenades
	{
		get { return inventarGrenades; }
		set { inventarGrenades = value; }
	}
	
	public int InventarMolotov
	{
		get { return inventarMolotov; }
		set { inventarMolotov = value; }
	}


	/// <summary>
	/// Set in Awake; if more than one instance wakes, the last one holds the reference.
	/// </summary>
	public static CharParameters inst; 

	private void Awake()
	{
		tpc = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
		clf = GetComponent<CharLife>();
		
		inst = this;
		
		// LoadParams writes the fields directly rather than through the setters, so the blocks
		// below apply them to the components, each skipped when its component is absent.
		LoadParams ();
		
		
		if (tpc)
        {
            tpc.staminaParam = max_stamina;
            tpc.staminaMaxParam = max_stamina;
            tpc.strangthParam = max_strangth;
            tpc.m_AnimSpeedMultiplier = max_speed;
        }

        if (clf)
        {
            clf.lifes = max_health * 100f;
        }

		AchievementsManager.OnLevelUp += AchievementsManager_OnLevelUp;

		// First save after 10 seconds, then every 3 seconds; SaveParams alone does not call
		// PlayerPrefs.Save.
		InvokeRepeating("SaveParams", 10f, 3f);
    }

	private void AchievementsManager_OnLevelUp(int level)
	{
		AddExp(0);
		// Five upgrade points per level reached, saved immediately rather than waiting for the
		// next timed save.
		expirencePoints += 5;
		SaveParams();
	}

	void OnDestroy()
	{
		// Unsubscribing stops the static event from calling into a destroyed component.
		AchievementsManager.OnLevelUp -= AchievementsManager_OnLevelUp;
	}

	void Update()
	{
		// Key O grants 500 experience through AddExp.
		if (Input.GetKeyDown(KeyCode.O))
			AddExp(500);		
	}

	public void AddExp (int count)
    {
		AchievementsManager.AddXP(count);
	}
	
    void LoadParams()
    {
        expirencePoints = PlayerPrefs.GetInt("expirencePoints" + charName);
        moneyPremium = PlayerPrefs.GetInt("moneyPremium" + charName);

        // Missing keys read as 0 and are raised to the lower bound 1. Ranges are speed 1-2,
        // strength 1-10, stamina 1-5 and health 1-1000, so a stored speed of 3.2 loads as 2.
        max_speed = Mathf.Clamp(PlayerPrefs.GetFloat("max_speed" + charName), 1f, 2f);
        max_strangth = Mathf.Clamp(PlayerPrefs.GetFloat("max_strangth" + charName), 1f, 10f);
        max_stamina = Mathf.Clamp(PlayerPrefs.GetFloat("max_stamina" + charName), 1f, 5f);
        max_health = Mathf.Clamp(PlayerPrefs.GetFloat("max_health" + charName), 1f, 1000f);

        inventarKnife = PlayerPrefs.GetInt("inventarKnife" + charName);
        inventarDEgal = PlayerPrefs.GetInt("inventarDEgal" + charName);
        inventarShotgun = PlayerPrefs.GetInt("inventarShotgun" + charName);
        inventarAk47 = PlayerPrefs.GetInt("inventarAk47" + charName);
        inventarRPG = PlayerPrefs.GetInt("inventarRPG" + charName);

        inventarPatronsPistol = PlayerPrefs.GetInt("inventarPatronsPistol" + charName);
        inventarPatronsShotgun = PlayerPrefs.GetInt("inventarPatronsShotgun" + charName);
        inventarPatronsVintovka = PlayerPrefs.GetInt("inventarPatronsVintovka" + charName);
        inventarPatronsRockets = PlayerPrefs.GetInt("inventarPatronsRockets" + charName);
        inventarArmor = PlayerPrefs.GetInt("inventarArmor" + charName);
        inventarAids = PlayerPrefs.GetInt("inventarAids" + charName);
        inventarEnergetics = PlayerPrefs.GetInt("inventarEnergetics" + charName);
        inventarMolotov = PlayerPrefs.GetInt("inventarMolotov" + charName);
        inventarGrenades = PlayerPrefs.GetInt("inventarGrenades" + charName);
    }

	void SaveParams()
	{
		// Values are written unclamped; clamping happens only on the next load.
		PlayerPrefs.SetInt("expirencePoints" + charName, expirencePoints);
        PlayerPrefs.SetInt("moneyPremium" + charName, moneyPremium);

        PlayerPrefs.SetFloat("max_speed" + charName, max_speed);
        PlayerPrefs.SetFloat("max_strangth" + charName, max_strangth);
        PlayerPrefs.SetFloat("max_stamina" + charName, max_stamina);
        PlayerPrefs.SetFloat("max_health" + charName, max_health);

        PlayerPrefs.SetInt("inventarKnife" + charName, inventarKnife);
        PlayerPrefs.SetInt("inventarDEgal" + charName, inventarDEgal);
        PlayerPrefs.SetInt("inventarShotgun" + charName, inventarShotgun);
        PlayerPrefs.SetInt("inventarAk47" + charName, inventarAk47);
        PlayerPrefs.SetInt("inventarRPG" + charName, inventarRPG);

        PlayerPrefs.SetInt("inventarPatronsPistol" + charName, inventarPatronsPistol);
        PlayerPrefs.SetInt("inventarPatronsShotgun" + charName, inventarPatronsShotgun);
        PlayerPrefs.SetInt("inventarPatronsVintovka" + charName, inventarPatronsVintovka);
        PlayerPrefs.SetInt("inventarPatronsRockets" + charName, inventarPatronsRockets);
        PlayerPrefs.SetInt("inventarArmor" + charName, inventarArmor);
        PlayerPrefs.SetInt("inventarAids" + charName, inventarAids);
        PlayerPrefs.SetInt("inventarEnergetics" + charName, inventarEnergetics);
        PlayerPrefs.SetInt("inventarMolotov" + charName, inventarMolotov);
        PlayerPrefs.SetInt("inventarGrenades" + charName, inventarGrenades);
    }

	public void ForceToSave()
    {
		SaveParams();
		// PlayerPrefs.Save writes the pending values to disk, which SaveParams by itself does not
		// do.
		PlayerPrefs.Save();
	}
}
