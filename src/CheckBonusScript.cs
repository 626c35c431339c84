using System;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Paid bonus: Active_bonus stores the end date of the bonus bought, and bonus stays true only until
/// that date. One persistent instance, on the object "CheckBonus".
/// </summary>
public class CheckBonusScript : MonoBehaviour {

	public static bool bonus;
	static bool exist;
	DateTime end;

	void Awake () {
		if (!exist) {
			exist = true;
			DontDestroyOnLoad (gameObject);
		} else {
			DestroyImmediate (gameObject);
			return;
		}
		DateTime.TryParse (ObscuredPrefs.GetString ("bonus_end", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out end);
		Update ();
	}

	void Update () {
		bonus = DateTime.UtcNow < end;
	}

	/// <summary>
	/// days is the length of the bonus bought; productId names the product that paid for it.
	/// </summary>
	public void Active_bonus (string days, string productId) {
		end = DateTime.UtcNow.AddDays (int.Parse (days, CultureInfo.InvariantCulture));
		ObscuredPrefs.SetString ("bonus_end", end.ToString ("o", CultureInfo.InvariantCulture));
		PlayerPrefs.Save ();
		Update ();
	}
}
