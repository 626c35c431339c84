using UnityEngine;

public class ShopScript : MonoBehaviour {

	public void Show_shop () {
	}

	public void Refresh_price () {
	}

	public void BuyArena () {
	}
}
