/*
 * Rebuilds the case preview grid. It clears the old tiles, adds a hidden knife tile first when the
 * case has knives, then adds one tile per skin. Finally it sizes the container height from the
 * skin count.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Podpowiadacz skinek, lecz z perspektywy otwierania skrzynki, nie przeglądania ekwipunku.
 */
public class PreviewSupplier : MonoBehaviour {
	public GameObject skinPrefab;
	private Case cs;

	void Start () {
	
	}

	/**
	 * Metoda wyswietla okno podgladu skinow. Zawiera w sobie szablon wraz z generowanymi obiektami.
	 */
	public void showCase(Case cs) {
		this.cs = cs;
		// This reversed copy is used only for its count.
		List<Skin> skinsList = new List<Skin>(cs.getSkins());
		skinsList.Reverse();

		for(int i=0; i<transform.childCount; i++) {
			// Destroy takes effect at the end of the frame, so the old tiles go away after the new
			// ones are added.
			Destroy(transform.GetChild(i).gameObject);
		}

		if(cs.knifeType != KnifeType.NO_KNIVES) {
			GameObject skinEntry = Instantiate(skinPrefab);
			skinEntry.transform.SetParent(gameObject.transform);
			skinEntry.name = "knife";
			ItemFrame frame = skinEntry.GetComponent<ItemFrame>();
			frame.setIcon(KnivesManager.getInstance().getHiddenIcon(cs.knifeType));
			frame.setName(KnivesManager.getInstance().getHiddenName(cs.knifeType));
			frame.setLore(string.Empty);
			frame.setHolder(CaseManager.getInstance().getHolder(SkinRarity.GOLD));
			skinEntry.transform.localScale = Vector3.one;	
			skinEntry.SetActive(true);
		}

		foreach(Skin skin in cs.getSkins()) {
			GameObject skinEntry = Instantiate(skinPrefab);
			skinEntry.transform.SetParent(gameObject.transform);
			skinEntry.name = "skin_"+skin.getID();
			ItemFrame frame = skinEntry.GetComponent<ItemFrame>();
			frame.setIcon(skin.getImage());
			frame.setName(skin.getFormattedTitle());
			frame.setLore(skin.getSkinName());
			frame.setHolder(CaseManager.getInstance().getHolder(skin.getSkinRarity()));
			skinEntry.transform.localScale = Vector3.one;
			skinEntry.SetActive(true);
		}
		// The +1 counts the knife tile, even when the case has none. For 12 skins, (12+1-4)/4 =
		// 2.25, which rounds up to 3 rows, and offsetMin.y becomes -(3*205)+200 = -415.
		int rows = Mathf.CeilToInt((skinsList.Count+1-4)/4f);
		print(rows);

		RectTransform rect = GetComponent<RectTransform>();
		rect.offsetMax = new Vector2(rect.offsetMax.x, 0f);
		rect.offsetMin = new Vector2(rect.offsetMin.x, -(rows*205)+200);
	}

	/**
	 * Powrót.
	 */
	public void back() {
		// The mystery case has its own tab, so back returns there. Every other case returns to the
		// opening-prepare tab.
		if(cs.shortName == "mysteryCase") {
			TabManager.getInstance().openTab(TabManager.MYSTERY);
		} else {
			TabManager.getInstance().openTab(TabManager.OPENING_PREPARE);
		}
	}
}
