using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item tile: the holder is the tile's own Image, the icon is child 0, and the name, lore and
/// second lore are the Texts of children 0, 1 and 2 of child 2.
/// </summary>
public class ItemFrame : MonoBehaviour {

	public void setIcon(Sprite icon) {
		transform.GetChild(0).GetComponent<Image>().sprite = icon;
	}

	public void setName(string name) {
		transform.GetChild(2).GetChild(0).GetComponent<Text>().text = name;
	}

	public void setLore(string lore) {
		transform.GetChild(2).GetChild(1).GetComponent<Text>().text = lore;
	}

	public void setSecondLore(string lore) {
		transform.GetChild(2).GetChild(2).GetComponent<Text>().text = lore;
	}

	public void setHolder(Sprite holder) {
		GetComponent<Image>().sprite = holder;
	}

	public void setSkin(Skin skin) {
		setIcon(skin.getImage());
		setName(skin.getFormattedTitle());
		setLore(skin.getSkinName());
		setSecondLore(Translator.getInstance().getTranslatedCondition(skin.getCondition()));
		setHolder(CaseManager.getInstance().getHolder(skin.getSkinRarity()));
	}
}
