/*
 * Keeps a pool of skins for jackpot bots to draw from. On start it requests a list from a web
 * service, asking for a number of expensive items scaled to the player's inventory value. The JSON
 * reply holds "cheap" and "expensive" lists whose entries are item names with a dollar value. Each
 * entry becomes a Skin with gun, name, StatTrak flag, case, rarity, condition and converted price,
 * and skins priced between 9 and 30 are also kept as reserves. If the download fails or yields too
 * few items, checkDownloadError fills the pool from the inventory or a fixed list. getJackpotSkin
 * removes and returns a random pooled skin.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class JackpotItemsQuery : MonoBehaviour 
{
	private CaseManager caseManager;
	private List<Skin> items = new List<Skin>();
	public int currentBotsCount;
	private readonly string url = "http://jackpot.skins.example:8000/cheap_expensive?limit=30&expensive_treshold=35&expensive_count=";
	private List<Skin> reserveSkins = new List<Skin>();
	/// <summary>
	/// lastRespond and gotError let checkDownloadError tell that a request has finished. An empty
	/// response with no error means the request may still be pending.
	/// </summary>
	public string lastRespond = string.Empty;
	public bool gotError = false;

	private void Start()
	{
		caseManager = CaseManager.getInstance();
		downloadList();

		JackpotManager.initDate();
	}

	public static JackpotItemsQuery Instance
	{
		get
		{
			// Found through GameObject.Find on every access, so an object named GameManager
			// carrying this component must exist.
			return GameObject.Find("GameManager").GetComponent<JackpotItemsQuery>();
		}
	}

	public void downloadList()
	{
		print("Downloading new pool!");
		float playerValue = Inventory.getInstance().getInventoryValue();
		// An inventory value of 1000 gives round(3.33) = 3 expensive items. Results above 23 are
		// capped.
		int expensiveCount = Mathf.RoundToInt(playerValue/300);
		if(expensiveCount == 0 && playerValue > 250)
			expensiveCount = 1;
		if(expensiveCount > 23)
			expensiveCount = 23;
		string targetURL = url + expensiveCount;
		WebQuery.getInstance().sendQuery(targetURL, parseSkins, errorHandler, false);
	}

	public void errorHandler(string info)
	{
		gotError = true;
	}

	public void checkDownloadError()
	{
		// IF no jackpot downloaded and internet works, create local list of jackpot bots!
		if(items.Count < 15 && Application.internetReachability != NetworkReachability.NotReachable)
		{
			// The fallback runs only after a response or an error has arrived, so a request still
			// in flight does not trigger it.
			if(lastRespond != string.Empty || gotError)
			{
				print("JACKPOT ERROR DETECTED - CREATING LOCAL LIST");
				List<Skin> inv = Inventory.getInstance().getSkins();
				// More than 24 inventory skins give 25 picks with replacement. The picks can
				// repeat and are the inventory's own Skin objects.
				if(inv.Count > 24)
				{
					for(int i = 0; i < 25; i++)
						items.Add(inv[Random.Range(0, inv.Count)]);
				}
				else
				{
					items.Add(new Skin("AK-47", "Elite Build", SkinRarity.BLUE, SkinCondition.FACTORY_NEW, false, false, "chroma2", 1.6f));
					items.Add(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "phoenix", 4.8f));
					items.Add(new Skin("AK-47", "Vulcan", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "huntsman", 23f));
					items.Add(new Skin("AWP", "Worm God", SkinRarity.VIOLET, SkinCondition.MINIMAL_WEAR, false, false, "falchion", 1f));
					items.Add(new Skin("AWP", "Corticera", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "esports2014", 5.6f));
					items.Add(new Skin("AWP", "Redline", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "winterOffensive", 11.7f));
					items.Add(new Skin("Five-SeveN", "Monkey Business", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "chroma2", 1.5f));
					items.Add(new Skin("FAMAS", "Pulse", SkinRarity.VIOLET, SkinCondition.FACTORY_NEW, true, false, "winterOffensive", 5f));
					items.Add(new Skin("MAC-10", "Neon Rider", SkinRarity.RED, SkinCondition.MINIMAL_WEAR, false, false, "chroma2", 3.7f));
					items.Add(new Skin("M4A1-S", "Guardian", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "winterOffensive", 6f));
					items.Add(new Skin("P90", "Asiimov", SkinRarity.RED, SkinCondition.MINIMAL_WEAR, false, false, "breakout", 10.33f));
					items.Add(new Skin("Galil AR", "Eco", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "chroma2", 4.5f));
					items.Add(new Skin("Galil AR", "Chatterbox", SkinRarity.RED, SkinCondition.WELL_WORN, false, false, "chroma", 2.5f));
					items.Add(new Skin("SCAR-20", "Cardiac", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "vanguard", 2.75f));
					items.Add(new Skin("Desert Eagle", "Hypnotic", SkinRarity.PINK, SkinCondition.FACTORY_NEW, false, false, "weaponcase1", 6.5f));
					items.Add(new Skin("M4A1-S", "Bright Water", SkinRarity.VIOLET, SkinCondition.MINIMAL_WEAR, false, false, "bravo", 3f));
					items.Add(new Skin("M4A4", "Asiimov", SkinRarity.RED, SkinCondition.WELL_WORN, false, false, "winterOffensive", 28f));
					items.Add(new Skin("MAC-10", "Graven", SkinRarity.VIOLET, SkinCondition.MINIMAL_WEAR, false, false, "bravo", 4f));
					
					//second try only to be able put rest
					items.Add(new Skin("AK-47", "Elite Build", SkinRarity.BLUE, SkinCondition.FACTORY_NEW, false, false, "chroma2", 1.6f));
					// The second block repeats part of the first, bringing the fixed pool to 27
					// entries.
					items.Add(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "phoenix", 4.8f));
					items.Add(new Skin("AK-47", "Vulcan", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "huntsman", 23f));
					items.Add(new Skin("AWP", "Worm God", SkinRarity.VIOLET, SkinCondition.MINIMAL_WEAR, false, false, "falchion", 1f));
					items.Add(new Skin("AWP", "Corticera", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "esports2014", 5.6f));
					items.Add(new Skin("AWP", "Redline", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR, false, false, "winterOffensive", 11.7f));
					items.Add(new Skin("Five-SeveN", "Monkey Business", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "chroma2", 1.5f));
					items.Add(new Skin("R8 Revolver", "Fade", SkinRarity.RED, SkinCondition.FIELD_TESTED, false, false, "revolver", 13.8f));
					items.Add(new Skin("PP-Bizon", "Fuel Rod", SkinRarity.VIOLET, SkinCondition.MINIMAL_WEAR, false, false, "revolver", 1.9f));
				}
			}
		}
	}

	public void parseSkins(string text)
	{
		// The raw text is stored even if parsing fails, so checkDownloadError treats any reply as
		// an answer.
		lastRespond = text;
		gotError = false;
		Dictionary<string, object> dict = Json.Deserialize(text) as Dictionary<string, object>;
		if(dict != null)
		{
			processSkinList(dict, "cheap");
			processSkinList(dict, "expensive");
		}
	}

	public void processSkinList(Dictionary<string, object> json, string listName)
	{
		// Each list element maps item names to objects. A missing "value" leaves the price at 0
		// before conversion.
		List<object> list = (List<object>) json[listName];
		print(list.Count);
		for(int i = 0; i < list.Count; i++)
		{
			Dictionary<string, object> subList = (Dictionary<string, object>)list[i];
			foreach(KeyValuePair<string, object> kvp in subList)
			{
				string sSkin = kvp.Key;
				float price = 0f;
				Dictionary<string, object> sDict = (Dictionary<string, object>)kvp.Value;
				if(sDict.ContainsKey("value"))
				{
					price = (float)System.Convert.ToDouble(sDict["value"], System.Globalization.CultureInfo.InvariantCulture);
				}
				// Prices arrive in dollars and are converted before use.
				price = CurrencyManager.dollarToEuro(price);
				convertSkin(sSkin, price);
			}
		}
	}

	public void convertSkin(string code, float price)
	{
		bool knife = false;
		bool statTrak = false;
		if(code.Contains("StatTrak"))
		{
			statTrak = true;
			// Strips "StatTrak" in each of its spacing variants once the flag is set.
			code = code.Replace(" StatTrak ", string.Empty).Replace("StatTrak ", string.Empty).Replace("StatTrak ", string.Empty).Replace("StatTrak", string.Empty);
		}
		// For "AK-47 | Redline (Field-Tested)", gun becomes "AK-47" and code becomes "Redline
		// (Field-Tested)". Below, name becomes "Redline" and code is left as " (Field-Tested)". A
		// "+" in gun or name is turned into a space.
		string gun = code.Split(new string[]{" | "}, System.StringSplitOptions.None)[0];
		code = code.Replace(gun, string.Empty).Replace(" | ", string.Empty);
		gun = gun.Replace("+"," ");
		// Items of type "Weapon" are skipped. "Knife" items get no case and GOLD rarity.
		if(WeaponUtils.getWeaponType(gun) == "Weapon")
			return;
		if(WeaponUtils.getWeaponType(gun) == "Knife")
			knife = true;
		string name = code.Split(new string[]{" ("}, System.StringSplitOptions.None)[0];
		code = code.Replace(name, string.Empty);
		name = name.Replace("+"," ");
		Skin skin = new Skin(gun, name);
		skin.setStatTrak(statTrak);
		string skinID = skin.getID();
		if(knife)
		{
			skin.setCaseName(string.Empty);
			skin.setSkinRarity(SkinRarity.GOLD);
		}
		else
		{
			// Other items need a case that holds the skin's id, and are dropped otherwise.
			Case skinCase = caseManager.getCaseBySkinID(skinID);
			if(skinCase == null) 
			{
				print("Case to null");
				return;
			}
			skin.setCaseName(skinCase.shortName);
			skin.setSkinRarity(skinCase.getSkinByID(skinID).getSkinRarity());
		}
		skin.setPrice(price);
		// If no condition text matches, the condition set by the constructor is kept.
		if(code.Contains("Factory New"))
			skin.setCondition(SkinCondition.FACTORY_NEW);
		else if(code.Contains("Minimal Wear"))
			skin.setCondition(SkinCondition.MINIMAL_WEAR);
		else if(code.Contains("Field-Tested"))
			skin.setCondition(SkinCondition.FIELD_TESTED);
		else if(code.Contains("Well-Worn"))
			skin.setCondition(SkinCondition.WELL_WORN);
		else if(code.Contains("Battle-Scarred"))
			skin.setCondition(SkinCondition.BATTLE_SCARRED);
		if(price > 9 && price < 30)
		{
			// Reserve skins also stay in items, so the same object can be handed out by both
			// getters.
			reserveSkins.Add(skin);
		}
		items.Add(skin);
	}

	public Skin getReserveSkin()
	{
		if(reserveSkins.Count > 0)
		{
			// Reserves are not removed, so one skin can be returned many times.
			return reserveSkins[Random.Range(0, reserveSkins.Count)];
		}
		else
			return null;
	}

	public int getSkinsCount()
	{
		return items.Count;
	}

	public Skin getJackpotSkin()
	{
		if(items.Count < 1)
		{
			Debug.LogWarning("There is no items in skinQueue for Jackpot Bots. Taking from player's Inventory.");
			// With an empty pool, a new Skin is built from a random inventory skin.
			return new Skin(Inventory.getInstance().getRandomSkin());
		}
		else
		{
			Skin skin = items[Random.Range(0, items.Count)];
			// Removal hands each pooled skin out through this method only once.
			items.Remove(skin);
			return skin;
		}
	}
}
