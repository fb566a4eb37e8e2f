/*
 * Drives a perk or objective cooldown meter whose fill is Current / Total. GetProperty runs on
 * Start and OnEnable and sets Total and CDCondition from CDType and the player's perk state. Each
 * frame, Update either refills Current to Total when CDCondition changes while idle, or adds
 * progress to Current while cooling down. ApplyCD then clamps Current and draws the meter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CDCounter : MonoBehaviour
{
	private void Start()
	{
		GetProperty();
	}

	private void Update()
	{
		// While idle, a change in CDCondition refills the meter, and recording the new condition
		// makes this run once per change.
		if (IsCoolingDown == 0 && CDPrevCondition != CDCondition)
		{
			Current = Total;
			CDPrevCondition = CDCondition;
		}
		else if (IsCoolingDown == 1 && CDCondition)
		{
			// Type 1 adds real time, so its Total is in seconds; types 2–4 fill toward 100 using
			// the PRD results.
			switch (CDType)
			{
			case 1:
				Current += Time.deltaTime;
				break;
			case 2:
				Current += PRD_Island();
				break;
			case 3:
				Current += PRD_Tower();
				break;
			case 4:
				Current += PRD_Monument();
				break;
			}
		}
		ApplyCD();
	}

	private void OnEnable()
	{
		GetProperty();
		// PerkID is 1-based, so a PerkID of 0 would index -1.
		if (GameManager.PlayerPerks.Perks[PerkID - 1] != 0)
		{
			Image_icon.sprite = Icon_False;
		}
	}

	/// <summary>
	/// A zero CDResttime becomes 0.005. More living enemies then subtract 0.01, giving -0.005, and
	/// fewer reset it to 0. The result is scaled by a random 0.5–50 and the fixed timestep.
	/// </summary>
	private float PRD_Island()
	{
		if (CDResttime == 0f)
		{
			CDResttime = 0.005f;
		}
		if (g_EnemyAmount < GameManager.Player.MainIsland.CurrentLivingEnemies)
		{
			CDResttime -= 0.01f;
		}
		else if (GameManager.Player.MainIsland.CurrentLivingEnemies < g_EnemyAmount)
		{
			CDResttime = 0f;
		}
		g_EnemyAmount = GameManager.Player.MainIsland.CurrentLivingEnemies;
		GameManager.Advance(temp, CDResttime * 0.005f);
		temp += CDResttime * 0.005f;
		return CDResttime * (Random.Range(0.01f, 1f) * 50f) * Time.fixedDeltaTime;
	}

	private float PRD_Tower()
	{
		if (CDResttime == 0f)
		{
			CDResttime = 0.005f;
		}
		// Any change in owned node count zeroes CDResttime, and an unchanged count subtracts 0.01.
		if (g_NodeAmount != GameManager.Player.CurrentOwnedNodeCount)
		{
			CDResttime = 0f;
		}
		else
		{
			CDResttime -= 0.01f;
		}
		g_NodeAmount = GameManager.Player.CurrentOwnedNodeCount;
		GameManager.Advance(temp, CDResttime * 0.005f);
		temp += CDResttime * 0.005f;
		return CDResttime * (Random.Range(0.01f, 1f) * 50f) * Time.fixedDeltaTime;
	}

	private float PRD_Monument()
	{
		if (CDResttime == 0f)
		{
			CDResttime = 0.005f;
		}
		if (g_MonumentAmount != GameManager.Player.CurrentOwnedMonumentCount)
		{
			CDResttime = 0f;
		}
		else
		{
			CDResttime -= 0.01f;
		}
		g_MonumentAmount = GameManager.Player.CurrentOwnedMonumentCount;
		GameManager.Advance(temp, CDResttime * 0.005f);
		temp += CDResttime * 0.005f;
		return CDResttime * (Random.Range(0.01f, 1f) * 50f) * Time.fixedDeltaTime;
	}

	private void ApplyCD()
	{
		// Caps Current at Total; a negative Current shows as empty but is not changed.
		if (Current >= Total)
		{
			Image_cooldownMeter.fillAmount = 1f;
			Current = Total;
		}
		else if (Current < 0f)
		{
			Image_cooldownMeter.fillAmount = 0f;
		}
		else
		{
			Image_cooldownMeter.fillAmount = Current / Total;
		}
	}

	private void GetProperty()
	{
		switch (CDType)
		{
		case 1:
			Total = GameManager.PlayerPerks.CurrentPerkMaxCDs[PerkID - 1];
			CDCondition = (GameManager.PlayerPerks.Perks[PerkID - 1] == 1);
			break;
		case 2:
			Total = 100f;
			CDCondition = (GameManager.Player != null && GameManager.Player.MainIsland != null);
			break;
		case 3:
			Total = 100f;
			CDCondition = (GameManager.Player != null);
			break;
		case 4:
			Total = 100f;
			CDCondition = (GameManager.Player != null);
			break;
		}
		// GetProperty never clears IsCoolingDown, only sets it.
		if (GameManager.PlayerPerks.Perks[PerkID - 1] != 0)
		{
			IsCoolingDown = 1;
		}
		if (IsCoolingDown == 0)
		{
			Current = Total;
		}
		ApplyCD();
	}

	public Text Text_Display;

	public Image Image_icon;

	public Sprite Icon_False;

	public Image Image_cooldownMeter;

	public GameObject GameObject_Timer;

	public int CDType;

	public int PerkID;

	public int IsCoolingDown;

	private bool House;

	private int g_EnemyAmount;

	private int g_NodeAmount;

	private int g_MonumentAmount;

	/// <summary>
	/// Shared by all three PRD methods and kept across frames, as is temp.
	/// </summary>
	private float CDResttime;

	public float Current;

	public float Total;

	public bool CDCondition;

	public bool CDPrevCondition;

	private float temp;
}
