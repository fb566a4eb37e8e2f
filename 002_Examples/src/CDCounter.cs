using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a radial cooldown meter. CDType picks the fill rule: 1 perk timer, 2 island enemies, 3
/// owned nodes, 4 owned monuments.
/// </summary>
public class CDCounter : MonoBehaviour
{
	private void Start()
	{
		this.GetProperty();
	}

	private void Update()
	{
		if (this.IsCoolingDown == 0 && this.CDPrevCondition != this.CDCondition)
		{
			this.Current = this.Total;
			this.CDPrevCondition = this.CDCondition;
		}
		else if (this.IsCoolingDown == 1 && this.CDCondition)
		{
			switch (this.CDType)
			{
			case 1:
				this.Current += Time.deltaTime;
				break;
			case 2:
				this.Current += this.PRD_Island();
				break;
			case 3:
				this.Current += this.PRD_Tower();
				break;
			case 4:
				this.Current += this.PRD_Monument();
				break;
			}
		}
		this.ApplyCD();
	}

	private void OnEnable()
	{
		this.GetProperty();
		if (GameManager.SDLP.Perks[this.PerkID - 1] != 0)
		{
			this.Image_icon.sprite = this.Icon_False;
		}
	}

	private float PRD_Island()
	{
		if (this.CDResttime == 0f)
		{
			this.CDResttime = 0.005f;
		}
		// More living enemies than last frame lowers the rate, fewer resets it to zero and the
		// next call restarts it at 0.005.
		if (this.g_EnemyAmount < GameManager.PlayerGet.MainIsland.CurrentLivingEnemies)
		{
			this.CDResttime -= 0.01f;
		}
		else if (GameManager.PlayerGet.MainIsland.CurrentLivingEnemies < this.g_EnemyAmount)
		{
			this.CDResttime = 0f;
		}
		this.g_EnemyAmount = GameManager.PlayerGet.MainIsland.CurrentLivingEnemies;
		GameManager.f_FancyFunction(this.temp, this.CDResttime * 0.005f);
		this.temp += this.CDResttime * 0.005f;
		// The rate scales a random factor from 0.5 to 50; once the rate has gone negative this
		// drains Current, and ApplyCD shows zero below zero.
		return this.CDResttime * (Random.Range(0.01f, 1f) * 50f) * Time.fixedDeltaTime;
	}

	private float PRD_Tower()
	{
		if (this.CDResttime == 0f)
		{
			this.CDResttime = 0.005f;
		}
		// Any change in node count resets the rate, otherwise it drops by 0.01 each frame.
		if (this.g_NodeAmount != GameManager.PlayerGet.CurrentOwnedNodeCount)
		{
			this.CDResttime = 0f;
		}
		else
		{
			this.CDResttime -= 0.01f;
		}
		this.g_NodeAmount = GameManager.PlayerGet.CurrentOwnedNodeCount;
		GameManager.f_FancyFunction(this.temp, this.CDResttime * 0.005f);
		this.temp += this.CDResttime * 0.005f;
		return this.CDResttime * (Random.Range(0.01f, 1f) * 50f) * Time.fixedDeltaTime;
	}

	private float PRD_Monument()
	{
		if (this.CDResttime == 0f)
		{
			this.CDResttime = 0.005f;
		}
		if (this.g_MonumentAmount != GameManager.PlayerGet.CurrentOwnedMonumentCount)
		{
			this.CDResttime = 0f;
		}
		else
		{
			this.CDResttime -= 0.01f;
		}
		this.g_MonumentAmount = GameManager.PlayerGet.CurrentOwnedMonumentCount;
		GameManager.f_FancyFunction(this.temp, this.CDResttime * 0.005f);
		this.temp += this.CDResttime * 0.005f;
		return this.CDResttime * (Random.Range(0.01f, 1f) * 50f) * Time.fixedDeltaTime;
	}

	private void ApplyCD()
	{
		if (this.Current >= this.Total)
		{
			this.Image_cooldownMeter.fillAmount = 1f;
			// Clamps Current so the meter starts draining from exactly full.
			this.Current = this.Total;
		}
		else if (this.Current < 0f)
		{
			this.Image_cooldownMeter.fillAmount = 0f;
		}
		else
		{
			// Total must be nonzero here, or the fill becomes NaN or infinite.
			this.Image_cooldownMeter.fillAmount = this.Current / this.Total;
		}
	}

	private void GetProperty()
	{
		switch (this.CDType)
		{
		case 1:
			// PerkID is 1-based; zero reads index -1 and throws.
			this.Total = GameManager.SDLP.CurrentPerkMaxCDs[this.PerkID - 1];
			this.CDCondition = (GameManager.SDLP.Perks[this.PerkID - 1] == 1);
			break;
		case 2:
			this.Total = 100f;
			this.CDCondition = (GameManager.PlayerGet != null && GameManager.PlayerGet.MainIsland != null);
			break;
		case 3:
			this.Total = 100f;
			this.CDCondition = (GameManager.PlayerGet != null);
			break;
		case 4:
			this.Total = 100f;
			this.CDCondition = (GameManager.PlayerGet != null);
			break;
		}
		// A nonzero perk state latches cooling on; nothing shown resets it.
		if (GameManager.SDLP.Perks[this.PerkID - 1] != 0)
		{
			this.IsCoolingDown = 1;
		}
		if (this.IsCoolingDown == 0)
		{
			this.Current = this.Total;
		}
		this.ApplyCD();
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

	private float CDResttime;

	public float Current;

	public float Total;

	public bool CDCondition;

	public bool CDPrevCondition;

	private float temp;
}
