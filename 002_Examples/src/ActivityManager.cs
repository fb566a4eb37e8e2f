/*
 * Tracks timed activities whose progress runs from 0 to 1. Each is shown as an image fill with a
 * percent label and stored in ObscuredPrefs under its id. ActivityManager loads them in Awake and
 * advances every one a step about once a second in Update. It can also fill them all at once: for
 * free when FirstTimeHealFree is 1, or by paying 50 from the stored money balance.
 */
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class Activity
{
    public ActivityData data;
    public UnityEngine.UI.Image ui_image;
    public UnityEngine.UI.Text ui_text;

    public void Fill ()
    {
        // done is taken from the value before this step, so the tick that crosses 1 still shows
        // "100%". For example, present 0.998 with speed 5 gives 1.003, and Done clamps it to 1.
        // Only the next call clears the label and hides a Progress image.
        data.done = data.present >= 1;
        if (!data.done)
        {
            data.present += data.speed / 1000;
            if (data.present > 1) Done();
        }
        ui_image.fillAmount = data.present;
        ObscuredInt persent = Mathf.FloorToInt(data.present * 100);
        if(data.done)
        {
            ui_text.text = string.Empty;
            if (ui_image.gameObject.activeSelf && data.kind == ActivityKinds.Progress) ui_image.gameObject.SetActive(false);
        }
        else 
        {
            ui_text.text = persent + "%";
            if (!ui_image.gameObject.activeSelf && data.kind == ActivityKinds.Progress) ui_image.gameObject.SetActive(true);
        }
        Save();
    }

    /// <summary>
    /// FullFill does not call Save, so the full value reaches storage on the next Fill or on quit.
    /// </summary>
    public void FullFill()
    {
        data.present = 1;
        Done();
        data.done = data.present >= 1;
        ui_image.fillAmount = 1;
        if (data.done) ui_text.text = string.Empty; 
    }

    void Done () 
	{
        data.present = 1;
		switch(data.kind)
		{
            case ActivityKinds.Heal : Debug.Log(data.id +" is Healed!"); break;
            case ActivityKinds.Progress : Debug.Log(data.id +" is Done!"); break;
		}
	}
	
	public void Reset ()
	{
		data.present = 0;
	}
	
	public void Load ()
	{
		data.present = ObscuredPrefs.GetFloat(data.id);
		data.done = data.present >= 1;
	}
	
	public void Save ()
	{
        ObscuredPrefs.SetFloat(data.id, data.present);
	}
}

public class ActivityManager : MonoBehaviour
{
	public List<Activity> activities = new List<Activity>();
	public ObscuredFloat sec = 1;
	public AudioSource click;
	public AudioSource block;
	public HomeManager homeManager ;

	void Awake () 
	{ 
		foreach (Activity a in activities) a.Load();
	}

    void Start()
    {
        if (ObscuredPrefs.GetInt("FirstTimeHealFree") == 1)
        {
            Full_FillActivities();
            ObscuredPrefs.SetInt("FirstTimeHealFree", 0);
        }
    }
	
	void Update () 
	{
		// sec holds the next due time, so Fill runs about once per second of game time;
		// FillActivities repeats that same tick amount times at once.
		if (Time.time > sec)
		{
			foreach (Activity a in activities) a.Fill();
			sec = Time.time + 1;
		}
    }

    public void FillActivities(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            foreach (Activity a in activities) a.Fill();
        }
    }

	public void Heal ()
	{
		// money is only reduced and written back when the stored balance covers the price.
		ObscuredInt HealPrice = 50;
        ObscuredInt money = ObscuredPrefs.GetInt("money");
        if (money >= HealPrice)
		{
			click.Play();
			Full_FillActivities();
			money -= HealPrice;
			ObscuredPrefs.SetInt("money", money);
			homeManager.HideHealOptions();
		}
		else 
		{
			block.Play();
		}
	}

    public void Full_FillActivities()
    {
        foreach (Activity a in activities) a.FullFill();
    }

	void OnApplicationQuit ()
	{
		foreach (Activity a in activities) a.Save();
	}
}
