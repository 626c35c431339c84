using UnityEngine;
using UnityEngine.UI;
using CompleteProject;

/// <summary>
/// Chest shop: shows the store's prices once the store is initialized (the arena entry's price on
/// the arena panel too) and buys the arena entry with real money through the Purchaser.
/// </summary>
public class ShopScript : MonoBehaviour {

	// Each label shows the price of the product of the same index.
	public Text[] price_labels;
	public string[] price_products;
	public PanelArenaScript panelArena;
	public string arenaProduct = "arena_pass";

	public void Show_shop () {
		Refresh_price ();
	}

	public void Refresh_price () {
		if (Purchaser.m_StoreController == null)
			return;
		for (int i = 0; i < price_labels.Length; i++) {
			price_labels[i].text = Purchaser.m_StoreController.products.WithID (price_products[i]).metadata.localizedPriceString;
		}
		if (panelArena != null)
			panelArena.price_arena.text = Purchaser.m_StoreController.products.WithID (arenaProduct).metadata.localizedPriceString;
	}

	public void BuyArena () {
		FindObjectOfType<Purchaser> ().BuyConsumable (arenaProduct);
	}
}
