/*
 * Fetches a skin's market median price as a coroutine and reports it through callbacks. The
 * running flag allows one query at a time. While a query runs, a caller gets the stored price at
 * once. A request error triggers one retry with the field-tested URL. Timeouts and answers without
 * a price fall back to checkForRare. Each run ends with a 2.4-second pause before running is
 * cleared.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using MiniJSON;
using System.Collections.Generic;

/**
 * Komponent sprawdzający ceny na steam market.
 */
public class PriceCheck : MonoBehaviour {
	private bool running = false;

	void Start () {
	
	}

	public static PriceCheck getInstance() {
		return GameObject.Find("GameManager").GetComponent<PriceCheck>();
	}

	/**
	 * @return informacja, czy zadanie o aktualną cenę jest w wykonywaniu, czy nie.
	 */
	public bool isRunning() {
		return running;
	}

	/**
	 * Metoda asynchronicznego sprawdzania ceny skina. Nie obciąża stanu gry (mimo wywoływania
	 * oczywiście sieciowej z zewnątrz), oddaje cenę przez wywołanie metody delegata w trakcie
	 * działania programu.
	 */
	public void asyncCheck(Skin skin, System.Action<float> pricecallback, System.Action<SkinCondition> conditionCallback) {
		if(running) {
			Debug.Log("Query task is already running!");
			pricecallback(skin.getPrice());
			return;
		}
		StartCoroutine(checkPrice(skin, pricecallback, conditionCallback, false));
	}

	/**
	 * Metoda analizująca zapytanie steam i wyciąga cenę ze zwróconego Json'a.
	 */
	public void analyseAnswer(string text, Skin skin, System.Action<float> pricecallback, System.Action<SkinCondition> conditionCallback, bool changedCondition) {
		Dictionary<string, object> infos = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
		// A missing median_price falls back to checkForRare with fromError false.
		if(infos.ContainsKey("median_price")) {
			string p = (string)infos["median_price"];
			p = p.Replace("&#8364;", "€");
			float f = toFloat(p);
			if(skin.getPrice() != f) {
				// Earnings are counted only when a skin that is not bot-owned gets its first
				// price, meaning its stored price was 0.
				if(!skin.isBotOwnership() && skin.getPrice() == 0f) {
					StatsManager.getInstance().addMoneyEarned(f);
				}
				skin.setPrice(f);
			}
			pricecallback(f);

			// When the retry priced a field-tested item, the caller is told that condition so the
			// display matches the price.
			if(changedCondition && conditionCallback != null) {
				conditionCallback(SkinCondition.FIELD_TESTED);
			}

		} else {
			checkForRare(skin, pricecallback, false);
		}
	}

	private void checkForRare(Skin skin, System.Action<float> pricecallback, bool fromError) {
		float rare = RareSkins.tryToGetPrice(skin);
		// Prices from the rare table above 1 win. Otherwise a stored price below 0.1 gets a
		// default: gold or red 400, pink 50, violet 5, and blue, light blue or white 0.1.
		if(rare > 1f) {
			skin.setPrice(rare);
			pricecallback(rare);
		} else if(skin.getPrice() < 0.1f) {
			if(skin.getSkinRarity() == SkinRarity.GOLD || skin.getSkinRarity() == SkinRarity.RED) {
				rare = 400f;
				skin.setPrice(rare);
				pricecallback(rare);
			} else if(skin.getSkinRarity() == SkinRarity.PINK) {
				rare = 50;
				skin.setPrice(rare);
				pricecallback(rare);
			} else if(skin.getSkinRarity() == SkinRarity.VIOLET) {
				rare = 5;
				skin.setPrice(rare);
				pricecallback(rare);
			} else if(skin.getSkinRarity() ==SkinRarity.BLUE || skin.getSkinRarity() == SkinRarity.LIGHT_BLUE || skin.getSkinRarity() == SkinRarity.WHITE) {
				rare = 0.1f;
				skin.setPrice(rare);
				pricecallback(rare);
			} else {
				pricecallback(skin.getPrice());
			}

		} else if(!skin.isBotOwnership() && !fromError){
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.EXPENSIVE_SKIN), 3f);
			pricecallback(0f);
		} else {
			pricecallback(skin.getPrice());
		}
	}

	private IEnumerator checkPrice(Skin skin, System.Action<float> pricecallback, System.Action<SkinCondition> conditionCallback, bool changedCondition) {
		running = true;

		skin.setCondition(skin.getCondition());
		// Waits briefly before the network check.
		yield return new WaitForSeconds(0.05f);

		if(Application.internetReachability != NetworkReachability.NotReachable) {
			string query;
			if(changedCondition) {
				query = skin.getQueryURL(SkinCondition.FIELD_TESTED);
			} else {
				query = skin.getQueryURL();			
			}

			print(query);
			float timeout = Time.time;

			WWW www = new WWW(query);
			while(!www.isDone) {
				// The request is polled once per frame and given up after 6 seconds. In that case
				// the rare fallback runs with fromError true and running is cleared at once,
				// without the final pause.
				if(Time.time-timeout > 6f) {
					print("Connection timeout");
					InfoToast.showToast("Can't connect to Steam servers", 2f);
					www.Dispose();
					www = null;
					checkForRare(skin, pricecallback, true);
					running = false;
					yield break;
				}
				yield return null;
			}
			
			yield return www;
			if(www.error == null) {
				Debug.Log("Query info: "+www.text);		
				analyseAnswer(www.text, skin, pricecallback, conditionCallback, changedCondition);
				
			} else {
				Debug.LogWarning("Query fail: "+www.error);
				yield return new WaitForSeconds(0.2f);
				if(!changedCondition) {
					// On a request error it retries once with the field tested condition; the
					// retry's own flag stops further retries, and the retry clears running itself.
					StartCoroutine(checkPrice(skin, pricecallback, conditionCallback, true));
					www.Dispose();
					yield break;
				} else {
					pricecallback(skin.getPrice());
				}
			}
			
			www.Dispose();		
			www = null;
		} else {
			Debug.Log("Query fail. Internet is not available.");
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.NO_CONNECTION), 2f);
			pricecallback(skin.getPrice());
		}

		// The flag stays set for 2.4 seconds after an answer, so requests from asyncCheck are
		// spaced at least that far apart.
		yield return new WaitForSeconds(2.4f);
		running = false;
	}

	private float toFloat(string s) {
		s = s.Replace("€", string.Empty);
		// An example is "12,--€", which becomes "12.00".
		s = s.Replace("--", "00");
		// The dot groups thousands, as in "1.234,56€"; the comma is the decimal mark.
		s = s.Replace(".", string.Empty);
		s = s.Replace(",", ".");
		s = s.Replace("€", string.Empty);
		try {
			return float.Parse(s, CultureInfo.InvariantCulture);
		} catch(System.Exception ex) {
			Debug.Log("Exception: "+ex.Message);
		}
		// Text that cannot be parsed gives 0.
		return 0f;
	}

	void test(float p) {
		print("liczba to "+p);
	}
}
