/*
 * Shows the roll result. setupResult fills the frame and plays a sound by rarity. It reports the
 * drop to the stats and achievement managers and starts the async price check, whose callbacks
 * update the price label and condition line. save and discard return to the case's opening screen,
 * or to the menu when no case is set.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

/**
 * Klasa obsługuje okno wyników losowania skina.
 */
public class ResultsManager : MonoBehaviour {

	private Skin dropped;
	private Case selected;

	private SoundPlayer player;
	private ItemFrame frame;

	/// <summary>
	/// Blocks a second save of the same drop. setupResult resets it for each new result.
	/// </summary>
	private bool saving = false;

	/**
	 * Ustawienie wyglądu okna wyników na podstawie skina.
	 */
	public void setupResult(Skin skin, Case cs) {
		this.dropped = skin;
		this.selected = cs;
		this.saving = false;

		frame = transform.GetChild(0).GetComponent<ItemFrame>();
		frame.setName(skin.getFormattedTitle());
		frame.setLore(skin.getSkinName());
		frame.setHolder(CaseManager.getInstance().getHolder(skin.getSkinRarity()));
		showCondition(skin.getCondition());

		frame.setIcon(skin.getImage());

		transform.GetChild(0).localScale = Vector3.one;

		// dźwięki wypadnięcia skina
		SkinRarity rarity = skin.getSkinRarity();
		if(rarity == SkinRarity.GOLD || rarity == SkinRarity.RED || rarity == SkinRarity.PINK) {
			SoundPlayer.getInstance().playResult(true);
		} else {
			SoundPlayer.getInstance().playResult(false);
		}

		// "?" does not parse, so this briefly writes 0. The next lines switch the label off and
		// the other child back on until the price callback arrives.
		setPrice("?");

		StatsManager.getInstance().reportDrop(skin, cs);
		AchievementsManager.getInstance().reportDrop(skin);

		player = SoundPlayer.getInstance();

		if(Inventory.getInstance().isLimitReached()) {
			// The save button is hidden when the inventory is full.
			transform.GetChild(3).gameObject.SetActive(false);
		} else {
			transform.GetChild(3).gameObject.SetActive(true);
		}

		transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
		transform.GetChild(1).GetChild(0).gameObject.SetActive(false);

		OpeningPrepare.lastRarity = rarity;

		// setPrice(float) and showCondition are passed as the price and condition callbacks.
		PriceCheck.getInstance().asyncCheck(skin, setPrice, showCondition);
	}

	public void showCondition(SkinCondition con) {
		frame.setSecondLore(Translator.getInstance().getTranslatedCondition(con));
	}

	/**
	 * Zapis skina do inventory
	 */
	public void save() {
		// A second tap would otherwise add the same skin twice.
		if(saving) return; // we already tried saving

		saving = true;

		Inventory.getInstance().addSkin(dropped);
		if(selected != null) {
			CaseManager.getInstance().setupOpening(selected);
		} else {
			TabManager.getInstance().openTab(TabManager.MENU);
		}
		player.playClick();
	}

	/**
	 * Odrzucenie skina.
	 */
	public void discard() {
		if(selected != null) {
			CaseManager.getInstance().setupOpening(selected);
		} else {
			TabManager.getInstance().openTab(TabManager.MENU);
		}
		player.playClick();
	}

	/**
	 * Podzielenie się zdobytym skinem.
	 */
	public void share() {
		ShareDrop.getInstance().share(dropped);
		AnalyticsWrapper.logEvent("shareClicked", dropped.getSkinRarity().GetHashCode());
	}

	/**
	 * Ostatnia deska ratunku dla bardzo rzadkich noży typu karambit, M9 Bayonet,
	 * czy nawet łabędzich noży, bo steam market czasami zwraca bład na takie zapytanie.
	 */
	public void checkForRare() {
	
		float rare = RareSkins.tryToGetPrice(dropped);
		// A rare-table price above 1 is used. Otherwise gold and red get 400, and any other rarity
		// shows the toast and a price of 0.
		if(rare > 1f) {
			setPrice(rare.ToString());
			StatsManager.getInstance().addMoneyEarned(rare);
			dropped.setPrice(rare);
		} else if(dropped.getSkinRarity() == SkinRarity.GOLD || dropped.getSkinRarity() == SkinRarity.RED) {
			rare = 400f;
			setPrice(rare);
			StatsManager.getInstance().addMoneyEarned(rare);
			dropped.setPrice(rare);
		} else {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.EXPENSIVE_SKIN), 2f);
			setPrice(0f);
		}
	}

	private float toFloat(string s) {
		s = s.Replace("€", string.Empty);
		s = s.Replace("--", "00");
		// "12,50€" becomes "12.50", which parses as 12.5. A failed parse returns 0.
		s = s.Replace(",", ".");
		float result;
		bool isNumber = float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
		if(!isNumber) {
			return 0f;
		}
		return result;
	}

	/**
	 * Wypisanie ceny na panel.
	 */
	private void setPrice(string str) {
		float price = toFloat(str);
		setPrice(price);
	}

	/**
	 * Wypisanie ceny na panel.
	 */
	private void setPrice(float f) {
		// The value is formatted with CurrencyManager's price and sign. The label is shown and the
		// other child under the same panel is hidden.
		string price = CurrencyManager.getPrice(f)+" "+CurrencyManager.getSign();
		transform.GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = price;
		transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
		transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
	}

}
