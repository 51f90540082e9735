using UnityEngine;
using UnityEngine.UI;

public class IAPLabel : MonoBehaviour {

	public IAPType type;

	void OnEnable() {
		// Enum names like MYSTERY10 give the case count by stripping the prefix.
		if (type.ToString ().Contains ("MYSTERY")) {
			string count = type.ToString().Replace("MYSTERY", "");
			string text = Translator.getInstance().getTranslation(Strings.BUY_MYSTERY_CASES).Replace ("%", count);
			transform.GetChild (0) . GetComponent<Text>().text = text;
		}
	// Product ids are looked up as the lowercase enum name, with the ad removal id's capital letter
	// as IAPManager.buyProduct(IAPType) gives it; "N/A" is shown until the prices have loaded.
	transform.GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().text = IAPManager.getInstance().getFormattedPrice(type.ToString().ToLower().Replace("removeads","removeAds"));

	}

}
