/*
 * Scatters a number of 2D coin bodies from the pooler's position, then after two seconds hides
 * them and credits their count through GameManager.AddScore. Pool schedules Reset with Invoke; if
 * the previous burst is still pending, it cancels that Invoke and runs Reset at once, so the
 * earlier count is still added before being overwritten.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinPooler : MonoBehaviour
{
    public GameManager gameManager;
    public Rigidbody2D[] coins;
    /// <summary>
    /// True from Pool until the scheduled Reset runs.
    /// </summary>
    private ObscuredBool pooling;
    protected int scoreAmount;

    void Start()
    {
        pooling = false;
        Reset();

        // Bodies on layer 8 pass through one another.
        Physics2D.IgnoreLayerCollision(8, 8);
    }

    private void Reset()
    {
        pooling = false;
        foreach (Rigidbody2D c in coins)
        {
            c.gameObject.SetActive(false);
            c.transform.localPosition = transform.position;
        }
        // scoreAmount is 0 before the first Pool, so the call from Start adds nothing.
        gameManager.AddScore(scoreAmount);
    }

	public void Slide()
	{
		for (var i = 0; i < coins.Length; i++)
        {
            if(Fighter.isReversDirection)
            {
                coins[i].AddForce(new Vector2(300, 0));
            }else{
                coins[i].AddForce(new Vector2(-300, 0));
            }
        }

		Debug.Log("Slide" + Time.time);
	}

    /// <summary>
    /// count must not exceed coins.Length, or indexing past the array throws.
    /// </summary>
    public void Pool(int count)
    {
		if (pooling)
		{
			CancelInvoke();
			Reset();
		}

        scoreAmount = count;

		for (var i = 0; i < count; i++)
		{
			coins[i].transform.localPosition = Vector3.zero;
            coins[i].gameObject.SetActive(true);

            if(Fighter.isReversDirection)
            {
                coins[i].AddForce(new Vector2(Random.Range(70, 0), Random.Range(-30, 30)));
                coins[i].AddTorque(-2);
            }else{
                coins[i].AddForce(new Vector2(Random.Range(-70, 0), Random.Range(-30, 30)));
                coins[i].AddTorque(2);
            }

			// Sets z to i/10 (coin 3 gets 0.3), so each coin has its own depth.
			coins[i].transform.position = new Vector3(coins[i].transform.position.x, coins[i].transform.position.y, i / 10f);

		}
		pooling = true;
		Invoke("Reset", 2f);
    }

}
