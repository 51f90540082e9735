/*
 * Drives the inventory tab through the scene's components as a player would. SceneUi adds skins
 * straight to the inventory singleton, opens tabs, and clicks tiles, dropdown rows and message-box
 * answers, stepping a frame after each so the scene catches up. Tests restart on the same data
 * folder to read back what was saved, and use Engine.Run to let timed steps pass before asserting.
 */
using System.Linq;
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// What the scene's buttons do in the inventory, options and stats tabs (shared by the UI tests).
static class SceneUi
{
	/// <summary>
	/// Builds the skin with case chroma and, by default, price 1 and Field-Tested, then adds it
	/// through the inventory singleton with no drop or UI step.
	/// </summary>
	public static Skin add(string weapon, string name, SkinRarity r, float price = 1, SkinCondition c = SkinCondition.FIELD_TESTED, bool st = false, bool souvenir = false)
	{
		Skin s = new Skin(weapon, name, r, c, st, souvenir, "chroma", price);
		Inventory.getInstance().addSkin(s);
		return s;
	}

	public static void open(int tab)
	{
		TabManager.getInstance().openTab(tab);
		Engine.Frame();
	}

	/// <summary>
	/// Finds the grid button whose skin is s by ==. FirstOrDefault gives null once the tile is
	/// gone, as the removal test expects.
	/// </summary>
	public static SkinButton tile(Skin s) => GameObject.Find("grid").GetComponent<InventorySupplier>().getButtons().FirstOrDefault(b => b.getSkin() == s);

	/// Clicks the skin's tile; the inspector opens.
	public static WeaponInspect inspect(Skin s)
	{
		tile(s).GetComponent<Button>().onClick.Invoke();
		return GameObject.Find("SkinInspect").GetComponent<WeaponInspect>();
	}

	/// Clicks row i of a CustomDropdownList.
	public static void choose(Transform list, int i)
	{
		// The list's child 2 holds the rows. The row's first trigger entry is invoked with null
		// event data, as a click would.
		list.GetChild(2).GetChild(i).GetComponent<EventTrigger>().delegates[0].callback.Invoke(null);
		Engine.Frame();
	}

	public static string[] texts(Transform t) => t.GetComponentsInChildren<Text>().Select(x => x.text).ToArray();

	public static void answer(DialogResult r)
	{
		MsgBox.answer(r);
		Engine.Frame();
	}
}

public class InventoryUiTests
{
	/// <summary>
	/// Weapon names of the active grid children in child order: the display order, without the
	/// tiles hidden by filters.
	/// </summary>
	static string shown()
	{
		Transform grid = GameObject.Find("grid").transform;
		return string.Join(" ", Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject)
			.Where(g => g.activeSelf).Select(g => g.GetComponent<SkinButton>().getSkin().getWeapon()));
	}

	[Fact]
	public void theKeptSkinsAreCountedSortedFilteredAndTheBackButtonReturns()
	{
		string data = Harness.start();
		SceneUi.add("AK-47", "Cartel", SkinRarity.PINK, 4);
		SceneUi.add("Nova", "Rising Skull", SkinRarity.LIGHT_BLUE, 9, st: true);
		SceneUi.add("Galil AR", "Chatterbox", SkinRarity.RED, 0.5f);
		// The restart makes the three skins come back from the saved file.
		Harness.start("editor", data);
		Engine.Run(3);
		SceneUi.open(TabManager.INVENTORY);
		Assert.Equal("3/350 skins", GameObject.Find("counter").GetComponent<Text>().text);
		Assert.Equal("Galil AR Nova AK-47", shown());

		SortButton sort = GameObject.Find("sort").GetComponent<SortButton>();
		sort.clicked();
		Assert.Equal("Nova AK-47 Galil AR", shown());
		// A second click right away changes nothing, so the loop waits 0.6 s before each further
		// click.
		sort.clicked();
		Assert.Equal("Nova AK-47 Galil AR", shown());
		// Prices 4, 9 and 0.5 gave descending price on the first click. The next clicks read as
		// rarity from Red down, then weapon name A to Z, then the newest-first order the tab
		// opened with.
		string[] next = { "Galil AR AK-47 Nova", "AK-47 Galil AR Nova", "Galil AR Nova AK-47" };
		foreach(string order in next)
		{
			Engine.Run(0.6f);
			sort.clicked();
			Assert.Equal(order, shown());
		}

		// A drop made while the tab is closed gets its tile when it opens again.
		SceneUi.open(TabManager.MENU);
		SceneUi.add("AWP", "Man-o'-war", SkinRarity.RED, 30);
		SceneUi.open(TabManager.INVENTORY);
		Assert.Equal("AWP Galil AR Nova AK-47", shown());
		Assert.Equal("4/350 skins", GameObject.Find("counter").GetComponent<Text>().text);

		Transform filters = GameObject.Find("filters").transform;
		SceneUi.choose(filters.GetChild(0), 7);
		Assert.Equal("Nova", shown());
		Assert.Equal("Light Blue", filters.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
		// The dropdowns combine: the second choice hides even the Light Blue Nova, and resetting
		// the first to row 0 still leaves the Nova out until clearFilters.
		SceneUi.choose(filters.GetChild(1), 3);
		Assert.Equal("", shown());
		SceneUi.choose(filters.GetChild(0), 0);
		Assert.Equal("AWP Galil AR AK-47", shown());
		ItemsFilter.getInstance().clearFilters();
		Assert.Equal("AWP Galil AR Nova AK-47", shown());

		// Back from a tab opened from the menu returns to the menu. When the tab was opened
		// through changeDeposit, back returns to the jackpot and clears eqOpenedFromJackpot.
		Inventory.getInstance().inventoryBackPressed();
		Assert.True(TabManager.getInstance().menu.activeSelf);
		SceneUi.open(TabManager.JACKPOT);
		TabManager.getInstance().jackpot.GetComponent<JackpotManager>().changeDeposit();
		Assert.True(TabManager.getInstance().inventory.activeSelf);
		Inventory.getInstance().inventoryBackPressed();
		Assert.True(TabManager.getInstance().jackpot.activeSelf);
		Assert.False(Inventory.getInstance().eqOpenedFromJackpot);
	}

	[Fact]
	public void theInspectorShowsTheSkinAndItsCheckedPriceIsKept()
	{
		string data = Harness.start();
		Engine.Run(3);
		Skin s = SceneUi.add("Sawed-Off", "Serenity", SkinRarity.VIOLET, 0);
		SceneUi.open(TabManager.INVENTORY);
		WeaponInspect w = SceneUi.inspect(s);
		Assert.True(w.window.activeSelf);
		Transform details = w.window.transform.GetChild(2);
		// Details alternate label and value children, so value i sits at child 2i+1 and the price
		// at child 9.
		string[] values = { "Shotgun", "Field-Tested", s.getDropDate(), "Chroma", "0 €" };
		for(int i = 0; i < 5; i++)
			Assert.Equal(values[i], details.GetChild(2 * i + 1).GetComponent<Text>().text);

		w.checkPrices();
		Engine.Run(3);
		Assert.Equal("0.87 €", details.GetChild(9).GetComponent<Text>().text);
		Assert.Equal(0.87f, StatsManager.getInstance().getFloat("money_earned"));
		Engine.Run(2); // the market's spacing between queries
		w.checkPrices(); // the same price again
		Engine.Run(3);
		Assert.False(w.loadingCircle.activeSelf);
		Harness.start("editor", data);
		Assert.Equal(0.87f, Inventory.getInstance().getSkins()[0].getPrice());
	}

	[Fact]
	public void aPricedSkinTheMarketDoesNotListKeepsItsPrice()
	{
		Harness.start();
		Engine.Run(3);
		Skin priced = SceneUi.add("AK-47", "Nothing", SkinRarity.PINK, 20);
		SceneUi.open(TabManager.INVENTORY);
		SceneUi.inspect(priced).checkPrices();
		Engine.Run(3);
		Assert.Equal(20, priced.getPrice());
		Assert.Equal("20 €", GameObject.Find("price").GetComponent<Text>().text);
	}

	[Fact]
	public void aSkinIsRemovedOnlyAfterYes()
	{
		string data = Harness.start();
		Engine.Run(3);
		Skin s = SceneUi.add("MP9", "Deadly Poison", SkinRarity.BLUE);
		SceneUi.open(TabManager.INVENTORY);
		WeaponInspect w = SceneUi.inspect(s);
		// Putting the skin into the trade-up first lets the test check that removing it also
		// closes the contracts panel.
		w.tradeup();
		w.removeSkin();
		Assert.True(Harness.printed("MessageBox: [Warning] Do you really want to remove this skin? {Remove/Cancel}"));
		// NO keeps the skin. YES removes it along with its tile and the inspector, lowers the
		// counter and saves.
		SceneUi.answer(DialogResult.NO);
		Assert.True(Inventory.getInstance().containsSkin(s));

		w.removeSkin();
		SceneUi.answer(DialogResult.YES);
		Assert.Empty(Inventory.getInstance().getSkins());
		Assert.Null(SceneUi.tile(s));
		Assert.Equal("0/350 skins", GameObject.Find("counter").GetComponent<Text>().text);
		Assert.False(w.window.activeSelf);
		Assert.False(GameObject.Find("contracts").transform.GetChild(0).gameObject.activeSelf);
		Harness.start("editor", data); // the emptied inventory was saved
		Assert.Empty(Inventory.getInstance().getSkins());
	}

	[Fact]
	public void theJackpotDepositTakesFivePricedSkinsUpToTheMaximumBet()
	{
		Harness.start();
		Engine.Run(3);
		Inventory inv = Inventory.getInstance();
		Skin unpriced = SceneUi.add("MP9", "Deadly Poison", SkinRarity.BLUE, 0);
		Skin[] six = Enumerable.Range(0, 6).Select(i => SceneUi.add("MP9", "Deadly Poison", SkinRarity.BLUE)).ToArray();
		// After six[0] leaves the deposit, four 1 € skins remain. 7497 would make 7501 € and is
		// refused, while 7496 makes exactly the 7500 € maximum.
		Skin over = SceneUi.add("AWP", "Man-o'-war", SkinRarity.RED, 7497);
		Skin atMost = SceneUi.add("AWP", "Man-o'-war", SkinRarity.RED, 7496);
		SceneUi.open(TabManager.INVENTORY);

		SceneUi.inspect(unpriced).addToJackpot();
		Assert.True(Harness.printed("Toast: Check the price of this skin first."));
		foreach(Skin s in six)
			SceneUi.inspect(s).addToJackpot();
		Assert.Equal(six.Take(5), inv.getJackpotList());
		Assert.True(Harness.printed("Toast: You can deposit at most 5 skins."));
		Assert.True(SceneUi.tile(six[0]).transform.GetChild(1).GetChild(1).gameObject.activeSelf);

		// Adding a skin already in the deposit takes it out again and clears its tile's mark.
		SceneUi.inspect(six[0]).addToJackpot();
		Assert.False(inv.isInJackpotList(six[0]));
		Assert.False(SceneUi.tile(six[0]).isToJackpot());
		SceneUi.inspect(over).addToJackpot();
		Assert.True(Harness.printed("Toast: Deposit limit exceeded. Maximum: 7500€"));
		SceneUi.inspect(atMost).addToJackpot();
		Assert.Equal(7500, inv.getJackpotDepositValue());

		// A skin is in the deposit or in the trade-up, never in both.
		SceneUi.inspect(six[1]).tradeup();
		Assert.False(inv.isInJackpotList(six[1]));
		Assert.True(SceneUi.tile(six[1]).isToTradeup());
		// Adding another skin to the deposit also drops six[1] from the trade-up and closes the
		// contracts panel.
		SceneUi.inspect(six[0]).addToJackpot();
		Assert.False(SceneUi.tile(six[1]).isToTradeup());
		Assert.False(GameObject.Find("contracts").transform.GetChild(0).gameObject.activeSelf);
	}
}
