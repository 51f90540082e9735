using System.Linq;
using UnityEngine;

/// <summary>
/// Shows only the inventory tiles of the chosen quality and type. Values are dropdown titles:
/// quality "Blue", "Light Blue"..., type "StatTrak", "Souvenir" or "No ST" (neither); "All" clears.
/// </summary>
public class ItemsFilter : MonoBehaviour {
	public InventorySupplier supplier;
	private string quality = string.Empty;
	private string type = string.Empty;

	public static ItemsFilter getInstance() {
		return GameObject.Find("GameManager").GetComponent<ItemsFilter>();
	}

	/// <summary>
	/// Quality is kept lower-case with spaces ("light blue"), type as its lower-case letters
	/// ("stattrak", "souvenir", "nost").
	/// </summary>
	public void addFilter(Filter filter, string value) {
		value = value.ToLower();
		if(value == "all") value = string.Empty;
		if(filter == Filter.QUALITY) {
			quality = value.Replace("_", " ");
		} else {
			type = new string(value.Where(char.IsLetter).ToArray());
		}
		applyFilters();
	}

	public string getQualityFilter() {
		return quality;
	}

	public void clearFilters() {
		quality = string.Empty;
		type = string.Empty;
		applyFilters();
	}

	public void applyFilters() {
		foreach(SkinButton button in supplier.getButtons()) {
			button.gameObject.SetActive(matches(button.getSkin()));
		}
	}

	private bool matches(Skin skin) {
		if(quality != string.Empty && skin.getSkinRarity().ToString().ToLower().Replace("_", " ") != quality) {
			return false;
		}
		switch(type) {
			case "stattrak": return skin.isStatTrak();
			case "souvenir": return skin.isSouvenir();
			case "nost": return !skin.isStatTrak() && !skin.isSouvenir();
			default: return true;
		}
	}
}
