/*
 * Serializable wrapper holding one Item so the Inspector can set it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable ()]
public class ShopItems {
	public Item item;
}
