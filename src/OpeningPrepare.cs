/*
 * Fills the pre-opening panel for a case: the title, key and case frames, key price and times
 * opened. It wires the open button to startOpening, which records the opening and hands the case
 * to the roller's OpeningManager. It also shows an inventory-limit warning and, after a gold drop,
 * asks for a rating.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Komponent panelu informującego o ilości kluczy posiadanych i użyć klucz.
 */
public class OpeningPrepare : MonoBehaviour {
	public Case cs;
	private int opened = 0;

	/// <summary>
	/// Set by ResultsManager to the last drop's rarity. After a gold drop, the next setupTab call
	/// triggers the rating check once.
	/// </summary>
	public static SkinRarity lastRarity = SkinRarity.BLUE;

	public PreviewSupplier previewSupplier;
	
	public void setupTab(Case cs) {
		this.cs = cs;
		// The case's skin list is built before anything else reads it.
		cs.createList();
		transform.GetChild(0).gameObject.GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.INSPECTING)+" <color=#e8ebf0><i>"+cs.name+"</i></color>";
		transform.GetChild(1).GetChild(0).gameObject.GetComponent<ItemFrame>().setIcon(cs.keyImage);
		if(cs.souvenir) {
			transform.GetChild(1).GetChild(0).gameObject.GetComponent<ItemFrame>().setName(cs.name);
		} else {
			transform.GetChild(1).GetChild(0).gameObject.GetComponent<ItemFrame>().setName(cs.name+" Key");		
		}
		transform.GetChild(2).GetChild(0).gameObject.GetComponent<ItemFrame>().setIcon(cs.image);
		transform.GetChild(2).GetChild(0).gameObject.GetComponent<ItemFrame>().setName(cs.name);
		transform.GetChild(5).GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = cs.keyPrice+"€";

		transform.GetChild(5).GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = StatsManager.getInstance().getCaseOpened(cs)+"";

		// Old listeners are removed first, so repeated setupTab calls do not stack several
		// openings on one click.
		transform.GetChild(3).gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild(3).gameObject.GetComponent<Button>().onClick.AddListener(()=> {
			startOpening();
		});

		if(cs.souvenir) {
			transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.OPEN_PACKAGE);
		} else {
			transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.USE_KEY);
		}

		// Without raw skin info, setup stops here and skips both the limit warning and the rating
		// check.
		if(cs.skinsRawInfo == null) {
			return;
		}

		if(Inventory.getInstance().getSkins().Count >= Inventory.limit) {
			PoqXert.MessageBox.MsgBox.Show(0, Translator.getInstance().getTranslation(Strings.SKINS_LIMIT), Translator.getInstance().getTranslation(Strings.WARNING), new PoqXert.MessageBox.DialogResultMethod(click), false, string.Empty, string.Empty, string.Empty);
		}

		if(lastRarity == SkinRarity.GOLD) {
			RateUs.getInstance().checkForRate();
			// The value is reset to BLUE so the rating prompt is not repeated on the next visit.
			lastRarity = SkinRarity.BLUE;
		}

	}

	public void previewSkins() {
		TabManager.getInstance().openTab(TabManager.SKINS_PREVIEW);
		previewSupplier.showCase(cs);
	}

	public void click(int id, PoqXert.MessageBox.DialogResult btn) {
		PoqXert.MessageBox.MsgBox.Close();
	}
	
	public void startOpening() {
		// The opening is counted before the roll starts.
		StatsManager.getInstance().addCaseOpened(cs);
		TabManager.getInstance().openTab(TabManager.OPENING);
		GameObject.Find("roller").GetComponent<OpeningManager>().startOpening(cs);
		opened++;
	}
}
