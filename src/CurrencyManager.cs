using UnityEngine;

/// <summary>
/// Prices in the game are euro; this shows them in the currency chosen from the dropdown (its
/// title is the code), kept in PlayerPrefs.
/// </summary>
public class CurrencyManager {
	private static readonly string currencyLabel = "currency";
	private static readonly string[] codes = {"EUR", "USD", "GBP", "PLN"};
	private static readonly string[] signs = {"€", "$", "£", "zł"};
	private static readonly float[] rates = {1f, 1.1f, 0.85f, 4.3f};

	/// <summary>
	/// Index of the kept currency.
	/// </summary>
	private static int current() {
		return System.Array.IndexOf(codes, PlayerPrefs.GetString(currencyLabel, codes[0]));
	}

	/// <summary>
	/// Example: 10 euro in USD gives 11, rounded to 2 decimals.
	/// </summary>
	public static float getPrice(float euro) {
		return Mathf.Round(euro * rates[current()] * 100f) / 100f;
	}

	public static string getSign() {
		return signs[current()];
	}

	public static void setCurrency(string title) {
		PlayerPrefs.SetString(currencyLabel, title);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The jackpot server gives dollar prices.
	/// </summary>
	public static float dollarToEuro(float dollar) {
		return Mathf.Round(dollar / rates[1] * 100f) / 100f;
	}
}
