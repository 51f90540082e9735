using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The case menu, the opening preparation, the roll and the result with its market price.
public class OpeningTests
{
	static CaseManager cases => CaseManager.getInstance();
	static TabManager tabs => TabManager.getInstance();

	internal static Transform find(string name) => GameObject.Find(name).transform;

	/// A tile's name (0), lore (1) or condition (2).
	internal static string text(Transform tile, int i) => tile.GetChild(2).GetChild(i).GetComponent<Text>().text;

	/// The active texts under the object, as the player's `show` prints them.
	internal static string shown(string name) => string.Join("|", find(name).GetComponentsInChildren<Text>().Where(t => t.enabled && t.text != "").Select(t => t.text));

	/// <summary>
	/// A sprite with no texture, used only as a distinct reference for Assert.Same.
	/// </summary>
	static Sprite sprite() => Sprite.Create(null, new Rect(), new Vector2(0, 0), 1);

	/// <summary>
	/// Presses the button at child 3 of the preparation panel, which starts the roll.
	/// </summary>
	static void useKey() => find("OpeningPrepare").GetChild(3).GetComponent<Button>().onClick.Invoke();

	static ResultsManager result => find("OpeningResult").GetComponent<ResultsManager>();

	/// The result's price once the market query has answered (the loading circle is gone).
	static string price()
	{
		Transform box = find("OpeningResult").GetChild(1);
		// Steps at most 1000 frames while child 1, the loading circle, is shown, then reads the
		// price text at child 0.
		for(int i = 0; i < 1000 && box.GetChild(1).gameObject.activeSelf; i++) Engine.Frame();
		return box.GetChild(0).GetComponent<Text>().text;
	}

	/// The game past its loading screen, which opens the menu after 2 s.
	internal static void start(string platform = "editor")
	{
		Harness.start(platform);
		Engine.Run(2.1f);
	}

	[Fact]
	public void theMenuTilesNameTheCasesAndOpenTheirTabs()
	{
		start();
		Transform grid = find("cases");
		for(int i = 0; i < grid.childCount; i++)
		{
			Assert.Equal(cases.cases[i].name, text(grid.GetChild(i), 0));
			// Only the first menu tile has its child 3 shown.
			Assert.Equal(i == 0, grid.GetChild(i).GetChild(3).gameObject.activeSelf);
		}
		find("case_Chroma Case").GetComponent<Button>().onClick.Invoke();
		Assert.True(tabs.opening_prepare.activeSelf);
		// The Chroma Case tile prepares case index 6.
		Assert.Same(cases.cases[6], find("OpeningPrepare").GetComponent<OpeningPrepare>().cs);
		tabs.openTab(TabManager.MENU);
		find("case_Mystery Case").GetComponent<Button>().onClick.Invoke();
		Assert.True(tabs.mystery_opening_prepare.activeSelf);
		Assert.Equal("Mystery Case", text(find("MysteryOpeningPrepare").GetChild(0), 0));
	}

	[Fact]
	public void thePreparationShowsTheCaseAndKeyAndPreviewsTheContents()
	{
		start();
		cases.setupOpening(19);
		// Case 19, a souvenir package, reads Open package and costs 25€. The 0 is its opened
		// count, which becomes 1 after a roll.
		Assert.Equal("Inspecting <color=#e8ebf0><i>Cobblestone Souvenir Package</i></color>|Cobblestone Souvenir Package|Cobblestone Souvenir Package|Open package|0|25€", shown("OpeningPrepare"));
		OpeningPrepare prepare = find("OpeningPrepare").GetComponent<OpeningPrepare>();
		prepare.previewSkins();
		Engine.Frame();
		Transform grid = find("previewGrid");
		// The package preview has 15 tiles with no hidden-knife tile, while the Chroma preview
		// below puts one ahead of its skins.
		Assert.Equal(15, grid.childCount);
		Assert.Equal("AWP", text(grid.GetChild(0), 0));

		cases.setupOpening(6);
		Assert.Equal("Inspecting <color=#e8ebf0><i>Chroma Case</i></color>|Chroma Case Key|Chroma Case|Use key|0|2.35€", shown("OpeningPrepare"));
		KnivesManager.getInstance().hiddenIcon = sprite();
		prepare.previewSkins();
		Engine.Frame();
		Assert.True(tabs.skinsPreview.activeSelf);
		Assert.Equal(cases.cases[6].getSkins().Count + 1, grid.childCount);
		Assert.Equal("★ Rare Special Item", text(grid.GetChild(0), 0));
		Assert.Same(KnivesManager.getInstance().hiddenIcon, grid.GetChild(0).GetChild(0).GetComponent<Image>().sprite);
		Assert.Equal("AWP|Man-o'-war", text(grid.GetChild(1), 0) + "|" + text(grid.GetChild(1), 1));
		grid.GetComponent<PreviewSupplier>().back();
		Assert.True(tabs.opening_prepare.activeSelf);
	}

	[Fact]
	public void aFullInventoryWarnsButStillOpensWithoutSaving()
	{
		start();
		for(int i = 1; i < Inventory.limit; i++)
			Inventory.getInstance().addSkin(new Skin("AK-47", "Redline", SkinRarity.PINK), false);
		cases.setupOpening(6);
		Assert.False(Harness.printed("MessageBox"));
		// Inventory.limit − 1 skins left a slot free and no warning. This add fills it, so
		// preparing again brings up the full-inventory box.
		Inventory.getInstance().addSkin(new Skin("AK-47", "Redline", SkinRarity.PINK), false);
		cases.setupOpening(6);
		Assert.True(Harness.printed("MessageBox: [Warning] Your inventory is full."));
		MsgBox.answer(DialogResult.Ok);
		Engine.Frame();
		Assert.Null(GameObject.Find("MSG(Clone)"));
		useKey();
		Engine.Run(10.1f);
		Assert.True(tabs.opening_result.activeSelf);
		// Child 3 of the result stays hidden when the inventory is full.
		Assert.False(find("OpeningResult").GetChild(3).gameObject.activeSelf);
	}

	[Fact]
	public void aGoldDropAsksForARatingUntilAgreed()
	{
		start();
		Skin knife = new Skin(KnivesManager.getInstance().getRandomKnifeByType(KnifeType.BOWIE));
		cases.showResult(knife, cases.cases[1]);
		result.save();
		// Saving a gold drop asks for a rating. After YES opens the store page, a gold last rarity
		// no longer brings the box up.
		Assert.True(Harness.printed("MessageBox: [Rate us] Do you like the game?"));
		MsgBox.answer(DialogResult.YES);
		Assert.True(Harness.printed("OpenURL: https://play.google.com/store/apps/details?id=com.examplestudio.casesimulator"));
		Harness.output.Clear();
		OpeningPrepare.lastRarity = SkinRarity.GOLD;
		cases.setupOpening(1);
		Assert.False(Harness.printed("MessageBox"));
	}

	[Fact]
	public void theRollDropsEntryThirtyOneAndCountsTheOpening()
	{
		start();
		// Starting cases_opened at 8 makes the two openings total 10.
		PlayerPrefs.SetInt("cases_opened", 8);
		foreach(int id in new[] { 6, 19 })
		{
			Case cs = cases.cases[id];
			cases.setupOpening(id);
			useKey();
			Transform strip = find("roller").GetChild(0).GetChild(0);
			Assert.Equal(36, strip.childCount);
			// Child 32 is taken before the roll because the strip shrinks to its template
			// afterwards. With the template at 0, this is entry 31.
			Transform entry = strip.GetChild(32);
			Engine.Run(10.1f);
			Assert.Equal(1, strip.childCount);
			Transform item = find("OpeningResult").GetChild(0);
			ResultsManager res = result;
			res.save();
			// Saving twice must add the drop once, so two openings leave two skins.
			res.save();
			Skin drop = Inventory.getInstance().getSkins().Last();
			// A gold entry on the strip shows the hidden-knife title instead of the skin's.
			Assert.Equal(drop.getSkinRarity() == SkinRarity.GOLD ? "★ Rare Special Item" : drop.getFormattedTitle(), text(entry, 0));
			Assert.Equal(drop.getFormattedTitle(), text(item, 0));
			Assert.Equal(drop.getSkinName(), text(item, 1));
			Assert.Equal(Translator.getInstance().getTranslatedCondition(drop.getCondition()), text(item, 2));
			Assert.Equal(cs.souvenir, drop.isSouvenir());
			Assert.True(!cs.souvenir || !drop.isStatTrak());
			Assert.Equal(1, StatsManager.getInstance().getCaseOpened(cs));
			Assert.Contains("|1|", shown("OpeningPrepare"));
		}
		Assert.Equal(2, Inventory.getInstance().getSkins().Count);
		Assert.Equal(10, StatsManager.getInstance().getTotalCasesDropped());
		// 25€ for the package plus 2.35€ for the Chroma key gives 27.35.
		Assert.Equal(27.35f, PlayerPrefs.GetFloat("money_spend"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("mystery_cases"));
	}

	[Fact]
	public void goldEntriesOnTheRollHideTheKnife()
	{
		start();
		KnivesManager.getInstance().hiddenIcon = sprite();
		Case cs = cases.cases[6];
		// Making every Chroma skin gold turns each strip entry after the template into a hidden
		// knife.
		foreach(Skin s in cs.getSkins()) s.setSkinRarity(SkinRarity.GOLD);
		cases.setupOpening(cs);
		useKey();
		Transform strip = find("roller").GetChild(0).GetChild(0);
		for(int i = 1; i < strip.childCount; i++)
		{
			Assert.Equal("★ Rare Special Item|", text(strip.GetChild(i), 0) + "|" + text(strip.GetChild(i), 1));
			Assert.Same(KnivesManager.getInstance().hiddenIcon, strip.GetChild(i).GetChild(0).GetComponent<Image>().sprite);
		}
		Engine.Run(10.1f);
		Assert.StartsWith("★ ", text(find("OpeningResult").GetChild(0), 0));
	}

	[Fact]
	public void everyRarityACaseCanDrawHasASkinAndEveryKnifeTypeAKnife()
	{
		start();
		KnivesManager knives = KnivesManager.getInstance();
		foreach(Case cs in cases.cases)
		{
			// The rarities OpeningManager's draw for the case asks for.
			SkinRarity low = SkinRarity.WHITE, high = SkinRarity.VIOLET;
			switch(cs.shortName)
			{
			case "cobblestone": high = SkinRarity.RED; break;
			case "overpass": case "dust2": high = SkinRarity.PINK; break;
			case "cache": low = SkinRarity.LIGHT_BLUE; break;
			case "mirage": case "nuke": break;
			default: low = SkinRarity.BLUE; high = SkinRarity.RED; break;
			}
			for(SkinRarity r = low; r <= high; r++)
				Assert.True(cs.getSkinByRarity(r) != null, cs.shortName + " has no " + r);
			if(!cs.souvenir)
				Assert.Equal(SkinRarity.GOLD, knives.getRandomKnifeByType(cs.knifeType).getSkinRarity());
		}
		foreach(KnifeSet set in knives.knives)
		{
			Assert.NotEmpty(set.getSkins());
			if(set.type == KnifeType.NORMAL) Assert.NotNull(set.getRandomKnife(true));
		}
	}

	[Fact]
	public void theResultShowsTheDropWithItsMarketPriceAndShares()
	{
		start();
		cases.redHolder = sprite();
		Case cs = cases.cases[6];
		Skin skin = new Skin(cs.getSkins()[0]);
		skin.setCondition(SkinCondition.WELL_WORN);
		cases.showResult(skin, cs);
		Assert.Equal("AWP|Man-o'-war|Well-Worn", shown("OpeningResult"));
		// A red drop gets cases.redHolder as its frame image.
		Assert.Same(cases.redHolder, find("OpeningResult").GetChild(0).GetComponent<Image>().sprite);
		string shownPrice = price();
		Assert.Equal("37.44 €", shownPrice);
		result.share();
		// The share text is form-encoded, with | as %7c and ' as %27.
		Assert.True(Harness.printed("OpenURL: https://twitter.com/intent/tweet?text=I+got+AWP+%7c+Man-o%27-war+from+a+case!&url=http%3a%2f%2fsteamcommunity.com%2fmarket%2fsearch"));
		// Discarding returns to preparation and keeps nothing.
		result.discard();
		Assert.True(tabs.opening_prepare.activeSelf);
		Assert.Empty(Inventory.getInstance().getSkins());
	}

	[Fact]
	public void aSkinTheMarketDoesNotKnowGetsTheRareOrTheRarityPrice()
	{
		start();
		var expected = new (Skin, string)[] {
			(new Skin("M4A4", "Howl", SkinRarity.RED), "520"),
			(new Skin("AK-47", "Nowhere", SkinRarity.RED), "400"),
			(new Skin("AK-47", "Nowhere", SkinRarity.PINK), "50"),
			(new Skin("AK-47", "Nowhere", SkinRarity.VIOLET), "5"),
			(new Skin("AK-47", "Nowhere", SkinRarity.LIGHT_BLUE), "0.1"),
			(new Skin("AK-47", "Nowhere", SkinRarity.BLUE, SkinCondition.FIELD_TESTED, false, false, "", 3f), "0"),
		};
		foreach((Skin skin, string euro) in expected)
		{
			cases.showResult(skin, null);
			Assert.Equal(euro + " €", price());
			// 2.5 s between results leaves room for the market's query spacing.
			Engine.Run(2.5f);
		}
		Assert.True(Harness.printed("Toast: This skin is too rare to get its price from the market."));
	}

	[Fact]
	public void anUnreachableMarketIsRetriedAsFieldTestedOrGivenUp()
	{
		start();
		WebProxy proxy = (WebProxy)HttpClient.DefaultProxy;
		Uri web = proxy.Address;
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			// Pointing the proxy at loopback port 1 makes the query fail. The proxy is then
			// restored so the retry can answer.
			proxy.Address = new Uri("http://127.0.0.1:1");
			Skin skin = new Skin("AK-47", "Cartel", SkinRarity.PINK, SkinCondition.FACTORY_NEW, false, false, "chroma", 0f);
			cases.showResult(skin, null);
			for(int i = 0; i < 500 && !Harness.printed("Warning: Query fail"); i++) Engine.Frame();
			proxy.Address = web;
			string shownPrice = price();
			Assert.Equal(skin.getPrice() + " €", shownPrice);
			Assert.True(skin.getPrice() > 0);
			// The retry asks for the Field-Tested name, and the result's condition text follows
			// it.
			Assert.True(Harness.printed("market_hash_name=AK-47%20|%20Cartel%20%28FIELD-TESTED%29"));
			Assert.Equal("Field-Tested", text(find("OpeningResult").GetChild(0), 2));
			Engine.Run(2.5f);

			proxy.Address = new Uri("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
			// The silent listener never answers, and timeScale 50 shortens the wait for the query
			// to give up. After that, the Violet rarity price of 5 € shows.
			Time.timeScale = 50;
			cases.showResult(new Skin("AK-47", "Cartel", SkinRarity.VIOLET), null);
			Engine.Run(0.2f);
			Assert.True(Harness.printed("Toast: Can't connect to Steam servers"));
			Assert.EndsWith("|5 €", shown("OpeningResult"));
		}
		finally
		{
			proxy.Address = web;
			silent.Stop();
		}
	}
}
