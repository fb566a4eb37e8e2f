/*
 * Serializable holder of animators and effect objects for shop, game-over and pause panels.
 */
using UnityEngine;

[System.Serializable]
public class ShopAssets {
	public Animator p_Shop;
	public Animator p_GameOver;
	public Animator p_Pause;
	public GameObject[] GameOverEffects;
	public GameObject[] PauseEffects;

	public ShopAssets(){

	}
}
