using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	public TextMesh coins;
	public TextMesh addedCoinTxt;
	public GameObject CoinAddedPage;
	public float timeUntilNextPurchase;
	public TextMesh scoreMesh;

	public virtual void Update()
	{
		{
			int i = PlayerPrefs.GetInt("moey", 100);
			scoreMesh.text = RuntimeServices.op_Addition(i, string.Empty);
		}
		if (this.timeUntilNextPurchase >= 0f)
		{
			this.timeUntilNextPurchase -= Time.deltaTime;
		}
		if (!(this.timeUntilNextPurchase >= 0f))
		{
			this.timeUntilNextPurchase = 0f;
		}
	}

	public virtual void Exit()
	{
		gameObject.SetActive(false);
	}

	public virtual IEnumerator Ok(string award)
	{
		if (!(this.timeUntilNextPurchase <= 0f))
		{
			yield break;
		}
		this.timeUntilNextPurchase = 2f;
		int added = 0;
		string text = award;
		if (text == "coin1")
		{
			added = 500;
		}
		else
		{
			if (text == "coin2")
			{
				added = 1500;
			}
			else
			{
				if (text == "coin3")
				{
					added = 2000;
				}
				else
				{
					if (text == "coin4")
					{
						added = 3000;
					}
					else
					{
						if (text == "coin5")
						{
							added = 12000;
						}
					}
				}
			}
		}
		if (added <= 0)
		{
			yield break;
		}
		AddCoin(added);
		addedCoinTxt.text = RuntimeServices.op_Addition(added, string.Empty);
		CoinAddedPage.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		CoinAddedPage.SetActive(false);
	}

	public virtual void AddCoin(int award)
	{
		if (award == 0)
		{
			return;
		}
		int idmoneysa = PlayerPrefs.GetInt("moey", 100);
		idmoneysa += award;
		if ((bool)(UnityEngine.Object)coins)
		{
			coins.text = RuntimeServices.op_Addition(idmoneysa, string.Empty);
		}
		PlayerPrefs.SetInt("moey", idmoneysa);
	}

	public virtual IEnumerator AddCoinTapsel(int award)
	{
		if (award == 0)
		{
			yield break;
		}
		int score = PlayerPrefs.GetInt("moey", 100);
		score += award;
		if ((bool)(UnityEngine.Object)coins)
		{
			coins.text = RuntimeServices.op_Addition(score, string.Empty);
		}
		PlayerPrefs.SetInt("moey", score);
		addedCoinTxt.text = RuntimeServices.op_Addition(award, string.Empty);
		CoinAddedPage.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		CoinAddedPage.SetActive(false);
	}
}
