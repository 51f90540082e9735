using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Component of the inventory grid: one tile per inventory skin, made from template (a SkinButton
/// tile kept inactive outside the grid).
/// </summary>
public class InventorySupplier : MonoBehaviour {
	public GameObject template;
	private List<SkinButton> buttons = new List<SkinButton>();
	private SortType sort = SortType.DATE;

	/// <summary>
	/// AppManager calls this at start while the tab may still be closed.
	/// </summary>
	public void supplySkins() {
		Inventory inventory = Inventory.getInstance();
		// Tiles destroyed elsewhere (removal, contract) are forgotten; tiles of removed skins go.
		foreach(SkinButton b in buttons.ToList()) {
			if(b == null) {
				buttons.Remove(b);
			} else if(inventory.isSetToRemove(b.getSkin().getUniqueID()) || !inventory.containsSkin(b.getSkin())) {
				buttons.Remove(b);
				Destroy(b.gameObject);
			}
		}
		// Skins dropped since the last time get their tiles.
		foreach(Skin skin in inventory.getSkins()) {
			if(!buttons.Exists(b => b.getSkin() == skin)) {
				addButton(skin);
			}
		}
		applySort();
		inventory.updateCounterInfo();
	}

	void OnEnable() {
		supplySkins();
		ItemsFilter.getInstance().applyFilters();
	}

	private void addButton(Skin skin) {
		GameObject tile = Instantiate(template);
		tile.transform.SetParent(transform);
		tile.transform.localScale = Vector3.one;
		tile.name = "skin_" + skin.getID();
		tile.GetComponent<ItemFrame>().setSkin(skin);
		SkinButton button = tile.GetComponent<SkinButton>();
		button.setSkin(skin);
		button.registerClick();
		tile.SetActive(true);
		buttons.Add(button);
	}

	public List<SkinButton> getButtons() {
		buttons.RemoveAll(b => b == null);
		return buttons;
	}

	/// <summary>
	/// Newest drop first.
	/// </summary>
	public void sortByDate() {
		List<Skin> skins = Inventory.getInstance().getSkins();
		order(SortType.DATE, getButtons().OrderByDescending(b => skins.IndexOf(b.getSkin())));
	}

	public void sortByPrice() {
		order(SortType.PRICE, getButtons().OrderByDescending(b => b.getSkin().getPrice()));
	}

	public void sortByQuality() {
		order(SortType.QUALITY, getButtons().OrderByDescending(b => b.getSkin().getSkinRarity()));
	}

	public void sortByName() {
		order(SortType.NAME, getButtons().OrderBy(b => b.getSkin().getFormattedTitle() + " " + b.getSkin().getSkinName(), System.StringComparer.OrdinalIgnoreCase));
	}

	private void order(SortType type, IEnumerable<SkinButton> sorted) {
		sort = type;
		buttons = sorted.ToList();
		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].transform.SetSiblingIndex(i);
		}
	}

	private void applySort() {
		if(sort == SortType.PRICE) sortByPrice();
		else if(sort == SortType.QUALITY) sortByQuality();
		else if(sort == SortType.NAME) sortByName();
		else sortByDate();
	}
}
