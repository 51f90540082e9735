/*
 * Tests trade-up contracts: ten skins of one rarity from the same case are exchanged for one skin
 * of the next rarity. Skins are marked for the contract from their inspect windows in the
 * inventory, and contract() reads the panel's counter. The tests check which skins are refused,
 * what a full, short or top-rarity contract does, and what is left in the inventory afterwards.
 */
using System.Linq;
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TradeupTests
{
	/// <summary>
	/// Each skin is added Well-Worn at a price of 1, so the only differences between skins are
	/// those the test asks for.
	/// </summary>
	static Skin[] skins(int n, SkinRarity r, string weapon = "MP9", string name = "Deadly Poison") =>
		Enumerable.Range(0, n).Select(i => SceneUi.add(weapon, name, r, 1, SkinCondition.WELL_WORN)).ToArray();

	static string contract()
	{
		Transform panel = GameObject.Find("contracts").transform.GetChild(0);
		// The panel is hidden while the contract is empty, and then the result is the empty
		// string.
		return panel.gameObject.activeSelf ? panel.GetChild(0).GetComponent<Text>().text : "";
	}

	static void start()
	{
		Harness.start();
		Engine.Run(3);
	}

	[Fact]
	public void tenSkinsOfOneRarityGiveOneOfTheNextFromTheirCase()
	{
		start();
		Skin other = SceneUi.add("Desert Eagle", "Naga", SkinRarity.VIOLET);
		Skin[] ten = skins(10, SkinRarity.BLUE);
		SceneUi.open(TabManager.INVENTORY);
		foreach(Skin s in ten)
			SceneUi.inspect(s).tradeup();
		Assert.Equal("Contract: 10/10 items", contract());
		// At 10 of 10 the button that creates the contract appears. Once a rarity is chosen, tiles
		// of any other rarity are filtered out of the inventory.
		Assert.True(GameObject.Find("contracts").transform.GetChild(0).GetChild(0).GetChild(1).gameObject.activeSelf);
		Assert.False(SceneUi.tile(other).gameObject.activeSelf);

		TradeupManager.getInstance().createContract();
		Engine.Frame();
		// The ten blue skins are consumed and the violet skin not in the contract stays.
		Assert.Equal(new[] { other }, Inventory.getInstance().getSkins());
		Assert.True(TabManager.getInstance().opening_result.activeSelf);
		string[] result = SceneUi.texts(GameObject.Find("OpeningResult").transform.GetChild(0));
		Assert.Contains(result[1], new[] { "Naga", "Malachite", "Serenity", "Urban Shock" });
		// The result is a violet skin from the same case, and its condition can differ from the
		// Well-Worn inputs.
		Assert.Contains(result[2], new[] { "Battle-Scarred", "Well-Worn", "Field-Tested" });
		Assert.Equal(1, StatsManager.getInstance().getInt("contracts_created"));
	}

	[Fact]
	public void mixedFullAndShortContractsAreRefused()
	{
		start();
		Skin[] blue = skins(11, SkinRarity.BLUE);
		Skin violet = SceneUi.add("Desert Eagle", "Naga", SkinRarity.VIOLET);
		Skin st = SceneUi.add("MP9", "Deadly Poison", SkinRarity.BLUE, st: true);
		Skin souvenir = SceneUi.add("MP9", "Deadly Poison", SkinRarity.BLUE, souvenir: true);
		SceneUi.open(TabManager.INVENTORY);
		var refused = new (Skin first, Skin offered, string box)[] {
			(blue[0], violet, "[Wrong rarity] You can create contract only from skins with the same rarity."),
			(blue[0], st, "[Wrong type] You cant add stattrak skin to non-stattrak contract"),
			(blue[0], souvenir, "[Wrong type] You cant add souvenir skin to non-souvenir contract"),
			(st, souvenir, "[Wrong type] You cant add non-stattrak skin to stattrak contract"),
			(souvenir, blue[0], "[Wrong type] You cant add non-souvenir skin to souvenir contract") };
		foreach((Skin first, Skin offered, string box) in refused)
		{
			SceneUi.inspect(first).tradeup();
			// The first skin's rarity filter would otherwise hide the offered tile when it
			// differs.
			ItemsFilter.getInstance().clearFilters();
			SceneUi.inspect(offered).tradeup();
			Assert.True(Harness.printed("MessageBox: " + box));
			SceneUi.answer(DialogResult.Ok);
			Assert.Equal("Contract: 1/10 items", contract());
			// Calling tradeup again on a skin already in the contract takes it out, so each pair
			// starts from an empty contract.
			SceneUi.inspect(first).tradeup();
		}

		foreach(Skin s in blue)
			SceneUi.inspect(s).tradeup();
		Assert.True(Harness.printed("MessageBox: [Contract full] A contract holds at most 10 items."));
		// The eleventh blue skin is refused, so its tile stays unmarked and the contract stays at
		// 10.
		Assert.False(SceneUi.tile(blue[10]).isToTradeup());
		SceneUi.answer(DialogResult.Ok);
		SceneUi.inspect(blue[9]).tradeup();
		Assert.Equal("Contract: 9/10 items", contract());

		TradeupManager.getInstance().createContract();
		// A short contract is refused and also emptied. All 14 skins (11 blue, the violet, the
		// StatTrak and the souvenir) stay in the inventory.
		Assert.True(Harness.printed("MessageBox: [Error] There aren't 10 items for tradeup."));
		Assert.Equal("", contract());
		Assert.Equal(14, Inventory.getInstance().getSkins().Count);
	}

	[Fact]
	public void tenRedSkinsFindNoHigherTierAndStayInTheContract()
	{
		start();
		Skin[] ten = skins(10, SkinRarity.RED, "AWP", "Man-o'-war");
		SceneUi.open(TabManager.INVENTORY);
		foreach(Skin s in ten)
			SceneUi.inspect(s).tradeup();
		TradeupManager.getInstance().createContract();
		// Red has no higher rarity in this case, so nothing is consumed and the full contract is
		// kept for the player to change.
		Assert.True(Harness.printed("MessageBox: [Error] This case has no skins of a higher rarity."));
		Assert.Equal(10, Inventory.getInstance().getSkins().Count);
		Assert.Equal("Contract: 10/10 items", contract());
		Assert.False(TabManager.getInstance().opening_result.activeSelf);
	}
}
