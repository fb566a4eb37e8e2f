/*
 * Keeps a coin balance in PlayerPrefs under the key "moey", defaulting to 100, and shows it every
 * frame. Ok maps an award name to a coin amount, credits it through AddCoin and shows a
 * confirmation page for 2.5 seconds; AddCoinTapsel does the same for a given amount. Update counts
 * the purchase cooldown down to zero.
 */
using System.Collections;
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
		scoreMesh.text = PlayerPrefs.GetInt("moey", 100).ToString();
		if (timeUntilNextPurchase >= 0f)
		{
			timeUntilNextPurchase -= Time.deltaTime;
		}
		if (timeUntilNextPurchase < 0f)
		{
			timeUntilNextPurchase = 0f;
		}
	}

	public virtual void Exit()
	{
		gameObject.SetActive(false);
	}

	public virtual IEnumerator Ok(string award)
	{
		// A purchase within two seconds of the previous one is ignored; the cooldown is set before
		// the name is checked, so unknown names also start it.
		if (timeUntilNextPurchase > 0f)
		{
			yield break;
		}
		timeUntilNextPurchase = 2f;
		int added = 0;
		if (award == "coin1")
		{
			added = 500;
		}
		else if (award == "coin2")
		{
			added = 1500;
		}
		else if (award == "coin3")
		{
			added = 2000;
		}
		else if (award == "coin4")
		{
			added = 3000;
		}
		else if (award == "coin5")
		{
			added = 12000;
		}
		if (added <= 0)
		{
			yield break;
		}
		AddCoin(added);
		addedCoinTxt.text = added.ToString();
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
		int score = PlayerPrefs.GetInt("moey", 100);
		score += award;
		if (coins)
		{
			coins.text = score.ToString();
		}
		PlayerPrefs.SetInt("moey", score);
	}

	public virtual IEnumerator AddCoinTapsel(int award)
	{
		if (award == 0)
		{
			yield break;
		}
		int score = PlayerPrefs.GetInt("moey", 100);
		score += award;
		if (coins)
		{
			coins.text = score.ToString();
		}
		PlayerPrefs.SetInt("moey", score);
		addedCoinTxt.text = award.ToString();
		CoinAddedPage.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		CoinAddedPage.SetActive(false);
	}
}
