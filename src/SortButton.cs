/*
 * Cycles the inventory sort order on each click, from date to price to quality to name and back to
 * date. It updates the button icon and calls the matching InventorySupplier sort. Clicks less than
 * half a second apart are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Komponent zmiany sortowania ekwipunku.
 */
public class SortButton : MonoBehaviour {

	public InventorySupplier eqSupplier;

	public Sprite dateIcon;
	public Sprite priceIcon;
	public Sprite qualityIcon;
	public Sprite nameIcon;

	/// <summary>
	/// Starts at the enum's default value.
	/// </summary>
	private SortType sort;

	private float lasttimeClicked = 0f;

	void OnEnable() {
	}

	/**
	 * Tymczasowe rozwiązanie - tylko zmienia sortowanie, nie wspiera sortowania malejącego.
	 */
	public void clicked() {
		if(Time.time-lasttimeClicked < 0.5f) return;
		lasttimeClicked = Time.time;

		if(sort == SortType.DATE) {
			setIcon(priceIcon);
			sort = SortType.PRICE;
			eqSupplier.sortByPrice();
		} else if(sort == SortType.PRICE) {
			setIcon(qualityIcon);
			sort = SortType.QUALITY;
			eqSupplier.sortByQuality();
		} else if(sort == SortType.QUALITY) {
			setIcon(nameIcon);
			sort = SortType.NAME;
			eqSupplier.sortByName();
		} else if(sort == SortType.NAME) {
			setIcon(dateIcon);
			sort = SortType.DATE;
			eqSupplier.sortByDate();
		}
	}

	public void setIcon(Sprite i) {
		transform.GetChild(0).GetComponent<Image>().sprite = i;
	}
}
