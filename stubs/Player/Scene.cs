// The host's part (stand-in for the Unity scene file): creates in code the objects the game's scene
// holds, with the game's real components and their inspector fields, then lets the engine start them.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// The repository's Assets folder, found from the running program upwards.
	public static string assets()
	{
		for(DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if(Directory.Exists(Path.Combine(d.FullName, "Assets", "Cases"))) return Path.Combine(d.FullName, "Assets");
		throw new DirectoryNotFoundException("Assets");
	}

	/// platform: editor, Android or WSAPlayerX86; data: where PlayerPrefs and persistentDataPath live.
	public static void Start(string platform, string data)
	{
		string dataPath = assets();
		Application.isEditor = platform == "editor";
		// Unity sets Application.platform and isEditor itself and keeps them read-only, while this
		// host assigns both, with the editor run reporting LinuxEditor.
		Application.platform = Application.isEditor ? RuntimePlatform.LinuxEditor : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
		// Unity chooses persistentDataPath per device and keeps it read-only, while here it is the
		// data argument or a per-platform folder under stubs/Player/data, created on the next line
		// so saves can be written.
		Application.persistentDataPath = data ?? Path.Combine(dataPath, "..", "stubs", "Player", "data", platform);
		Application.dataPath = dataPath;
		Directory.CreateDirectory(Application.persistentDataPath);
		Engine.Reset();
		Engine.BeginLoad();
		build(dataPath);
		Engine.EndLoad();
		// The Windows host's XAML page shows the interstitials the game asks for (XAMLConnection).
		XAMLConnection.showInterstitalEvent -= xamlPage;
		if(PlatformUtils.isWindows()) XAMLConnection.showInterstitalEvent += xamlPage;
		Engine.Frame();
	}

	static readonly EventHandler xamlPage = (s, e) => Engine.Print("XAML: interstitial shown");

	static GameObject node(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	static Text label(string name, GameObject parent, string text = "")
	{
		Text t = node(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static TextAsset asset(string path)
	{
		TextAsset t = new TextAsset(File.ReadAllText(path));
		t.name = Path.GetFileNameWithoutExtension(path);
		return t;
	}

	/// A tile that ItemFrame writes into: own Image (holder), child 0 icon, child 2 texts.
	static GameObject tile(string name, GameObject parent, bool active = true)
	{
		GameObject go = node(name, parent, active);
		go.AddComponent<ItemFrame>();
		node("icon", go).AddComponent<Image>();
		node("ribbons", go);
		GameObject texts = node("texts", go);
		label("name", texts);
		label("lore", texts);
		label("condition", texts);
		return go;
	}

	static GameObject tab(string name, GameObject canvas)
	{
		GameObject go = node(name, canvas);
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>();
		go.AddComponent<GraphicRaycaster>();
		return go;
	}

	static CustomDropdownList dropdown(string name, GameObject parent, params string[] titles)
	{
		GameObject go = node(name, parent);
		label("label", node("header", go));
		node("arrow", go);
		GameObject panel = node("panel", go);
		GameObject item = node("item", panel);
		label("title", item);
		item.AddComponent<UnityEngine.EventSystems.EventTrigger>();
		CustomDropdownList list = go.AddComponent<CustomDropdownList>();
		list.items = new ListItem[titles.Length];
		for(int i = 0; i < titles.Length; i++) list.items[i] = new ListItem { title = titles[i], id = i };
		return list;
	}

	static void build(string data)
	{
		GameObject gm = node("GameManager", null);
		AppManager app = gm.AddComponent<AppManager>();
		CaseManager cases = gm.AddComponent<CaseManager>();
		TabManager tabs = gm.AddComponent<TabManager>();
		Inventory inventory = gm.AddComponent<Inventory>();
		StatsManager stats = gm.AddComponent<StatsManager>();
		gm.AddComponent<PriceCheck>();
		gm.AddComponent<WebQuery>();
		gm.AddComponent<JackpotItemsQuery>();
		gm.AddComponent<FacebookAdsWrapper>();
		gm.AddComponent<SkinDownloader>();
		KnivesManager knives = gm.AddComponent<KnivesManager>();
		ItemsFilter filter = gm.AddComponent<ItemsFilter>();

		// Unity gets a scene's inspector TextAssets from the built project, while here each case
		// and knife JSON is read from the Assets folder while the scene is built.
		foreach(string file in Directory.GetFiles(Path.Combine(data, "Cases"), "*.json"))
			cases.infoFiles.Add(asset(file));
		foreach(string k in new[] { "Bayonet", "Flip Knife", "Gut Knife", "Karambit", "M9 Bayonet", "Huntsman Knife", "Butterfly Knife", "Falchion Knife", "Shadow Daggers", "Bowie Knife" })
		{
			KnifeType type = k == "Huntsman Knife" ? KnifeType.HUNTSMAN : k == "Butterfly Knife" ? KnifeType.BUTTERFLY : k == "Falchion Knife" ? KnifeType.FALCHION
				: k == "Shadow Daggers" ? KnifeType.SHADOW_DAGGERS : k == "Bowie Knife" ? KnifeType.BOWIE : KnifeType.NORMAL;
			knives.knives.Add(new KnifeSet { knifeName = k, type = type, skinsRawInfo = asset(Path.Combine(data, "Knives", k + ".json")) });
		}

		GameObject camera = node("Main Camera", null);
		camera.AddComponent<AudioSource>();
		camera.AddComponent<SoundPlayer>();

		node("GameAnalytics", null);
		GameObject reporter = node("Reporter", null);
		reporter.AddComponent<Reporter>();
		reporter.AddComponent<ReporterGUI>();

		GameObject canvas = node("Canvas", null);
		canvas.AddComponent<Canvas>();
		GameObject banner = node("bannerAd", canvas);
		banner.AddComponent<Image>();
		app.bannerOperator = banner.AddComponent<BannerOperator>();
		GameObject toast = node("InfoToast", canvas);
		toast.AddComponent<InfoToast>();
		label("text", node("panel", toast, false));

		// 0 menu: the case grid (template child 0 with the mystery badge at child 3)
		GameObject menu = tab("menu", canvas);
		menu.AddComponent<Outline>();
		GameObject grid = node("cases", menu);
		grid.AddComponent<CaseSupplier>();
		GameObject caseTile = tile("case", grid);
		caseTile.AddComponent<Button>();
		caseTile.AddComponent<MenuCaseButton>();
		node("badge", caseTile, false).AddComponent<FlashingElement>();
		label("title", menu, "Case Simulator").gameObject.AddComponent<TextPadding>().leftPadding = 2;

		// 1 options
		GameObject options = tab("options", canvas);
		stats.soundtoggle = node("sound", options).AddComponent<Toggle>();
		stats.notificationsToggle = node("notifications", options).AddComponent<Toggle>();
		stats.soundtoggle.onValueChanged.AddListener(stats.setSound);
		stats.notificationsToggle.onValueChanged.AddListener(stats.setNotifications);
		dropdown("language", options, "English", "Polski").lang = true;
		dropdown("currency", options, "EUR", "USD", "GBP", "PLN").currency = true;
		GameObject credits = node("credits", options);
		node("backdrop", credits);
		GameObject creditsPanel = node("panel", credits);
		node("close", creditsPanel);
		GameObject creditsBody = node("body", creditsPanel);
		label("caption", creditsBody, "Credits");
		label("credits", creditsBody, "Artist: M. K.\nAssistance: J. W.\nTranslators: the community");
		credits.AddComponent<CreditsWindow>();
		SinglePlatfromObject windowsOnly = iapLabel("removeAds", options, IAPType.REMOVEADS).AddComponent<SinglePlatfromObject>();
		windowsOnly.forUniversalWindows = true;
		windowsOnly.platform = RuntimePlatform.WSAPlayerX86;

		// 2 cases
		GameObject casesTab = tab("casesTab", canvas);

		// 3 opening: roller/mask/strip/pattern
		GameObject opening = tab("opening", canvas);
		GameObject roller = node("roller", opening);
		GameObject strip = node("strip", node("mask", roller));
		strip.AddComponent<RectTransform>();
		GameObject pattern = tile("pattern", strip, false);
		node("shadow", pattern).AddComponent<Shadow>();
		roller.AddComponent<OpeningManager>().pattern = pattern;

		// 4 result
		GameObject result = tab("result", canvas);
		GameObject res = node("OpeningResult", result);
		tile("item", res);
		GameObject price = node("price", res);
		label("value", price);
		node("loading", price).AddComponent<LoadingCircle>();
		node("discard", res);
		node("save", res);
		node("share", res);
		res.AddComponent<ResultsManager>();

		// 11 preview (made before the preparation tab that points at it)
		GameObject preview = tab("preview", canvas);
		preview.SetActive(false);
		GameObject previewTemplate = tile("previewTemplate", preview, false);
		PreviewSupplier previewSupplier = node("previewGrid", preview).AddComponent<PreviewSupplier>();
		previewSupplier.skinPrefab = previewTemplate;

		// 5 opening preparation
		GameObject prepareTab = tab("prepare", canvas);
		GameObject prepare = node("OpeningPrepare", prepareTab);
		label("title", prepare);
		tile("key", node("keySlot", prepare));
		tile("case", node("caseSlot", prepare));
		GameObject open = node("open", prepare);
		open.AddComponent<Button>();
		label("label", open);
		node("preview", prepare);
		GameObject info = node("info", prepare);
		node("caption", info);
		label("count", node("opened", info));
		label("value", node("keyPrice", info));
		prepare.AddComponent<OpeningPrepare>().previewSupplier = previewSupplier;

		// 6 inventory
		GameObject inventoryTab = tab("inventory", canvas);
		inventory.skinCounter = label("counter", inventoryTab);
		GameObject skinTemplate = tile("skinTemplate", inventoryTab, false);
		skinTemplate.AddComponent<Button>();
		skinTemplate.AddComponent<SkinButton>();
		GameObject ribbons = skinTemplate.transform.GetChild(1).gameObject;
		node("contract", ribbons, false);
		node("jackpot", ribbons, false);
		node("pencil", skinTemplate);
		GameObject eqGrid = node("grid", inventoryTab);
		InventorySupplier supplier = eqGrid.AddComponent<InventorySupplier>();
		supplier.template = skinTemplate;
		app.eqSupplier = supplier;
		filter.supplier = supplier;
		SortButton sort = node("sort", inventoryTab).AddComponent<SortButton>();
		sort.eqSupplier = supplier;
		node("icon", sort.gameObject).AddComponent<Image>();
		GameObject filters = node("filters", inventoryTab);
		CustomDropdownList quality = dropdown("quality", filters, "All", "Blue", "Violet", "Pink", "Red", "Gold", "White", "Light Blue");
		quality.filter = true;
		quality.filterType = Filter.QUALITY;
		CustomDropdownList kind = dropdown("type", filters, "All", "StatTrak", "Souvenir", "No ST");
		kind.filter = true;
		kind.filterType = Filter.TYPE;
		label("reset", filters).gameObject.AddComponent<FilterReset>().text = Strings.FILTERS_RESET;
		GameObject contracts = node("contracts", inventoryTab);
		GameObject contractLabel = label("label", node("panel", contracts, false)).gameObject;
		node("icon", contractLabel);
		node("ready", contractLabel, false);
		contracts.AddComponent<TradeupManager>();
		GameObject inspect = node("SkinInspect", inventoryTab);
		WeaponInspect inspector = inspect.AddComponent<WeaponInspect>();
		inspector.background = node("background", inspect, false);
		GameObject window = inspector.window = node("window", inspect, false);
		node("close", window);
		tile("item", window);
		GameObject details = node("details", window);
		foreach(string n in new[] { "typeCaption", "type", "conditionCaption", "condition", "dateCaption", "date", "caseCaption", "case", "priceCaption", "price" })
			label(n, details);
		inspector.loadingCircle = node("loading", details.transform.GetChild(9).gameObject, false);
		inspector.loadingCircle.AddComponent<LoadingCircle>();
		GameObject actions = node("actions", window);
		label("label", node("tradeup", actions));
		node("checkPrice", actions).AddComponent<Button>();
		label("label", node("remove", actions), "Remove");
		label("label", node("jackpot", actions));
		label("label", node("fromJackpot", window), "Won in a jackpot");

		// 7 stats
		GameObject statsTab = tab("stats", canvas);
		node("keys", statsTab);
		node("values", statsTab);
		GameObject row = node("row", statsTab);
		row.AddComponent<Image>();
		label("text", row);
		statsTab.AddComponent<StatsTab>().example = row;

		// 8 mystery
		GameObject mysteryTab = tab("mystery", canvas);
		GameObject mystery = node("MysteryOpeningPrepare", mysteryTab);
		tile("case", mystery);
		label("owned", mystery);
		label("label", node("open", mystery)).text = "Open";
		GameObject more = node("more", mystery, false);
		foreach(IAPType t in new[] { IAPType.MYSTERY10, IAPType.MYSTERY30, IAPType.MYSTERY100 })
			iapLabel(t.ToString().ToLower(), more, t);
		node("video", more).AddComponent<SinglePlatfromObject>().allowEditor = false;
		mystery.AddComponent<MysteryOpeningPrepare>();

		// 9 jackpot: pool circle, players button, deposit info, join, players window
		GameObject jackpotTab = tab("jackpot", canvas);
		GameObject pool = node("pool", jackpotTab);
		GameObject ring = node("ring", pool);
		ring.AddComponent<Image>();
		label("skins", ring);
		label("value", ring);
		label("label", node("ShowPlayers", node("players", jackpotTab)));
		GameObject deposit = node("deposit", jackpotTab);
		node("change", deposit);
		label("count", node("count", deposit));
		label("value", node("value", deposit));
		label("chance", node("chance", deposit));
		GameObject join = node("join", jackpotTab);
		GameObject playersWindow = node("playersWindow", jackpotTab);
		node("background", playersWindow);
		GameObject list = node("list", playersWindow);
		list.AddComponent<ScrollRect>();
		GameObject botPanel = node("botPanel", list);
		GameObject panelExample = node("bot", botPanel);
		node("avatar", panelExample).AddComponent<Image>();
		label("nick", panelExample);
		node("skel", node("items", panelExample)).AddComponent<Image>();
		label("value", panelExample);
		botPanel.AddComponent<BotDisplay>().panelExample = panelExample;
		JackpotManager jackpot = jackpotTab.AddComponent<JackpotManager>();
		jackpot.poolCircle = pool;
		jackpot.playerPanel = botPanel;
		jackpot.valueRange = label("range", jackpotTab);
		jackpot.disabledGameobjects = new[] { join, deposit.transform.GetChild(0).gameObject };
		BotCreator bots = jackpotTab.AddComponent<BotCreator>();
		bots.nicksAsset = asset(Path.Combine(data, "nicks.txt"));
		bots.playerPanel = botPanel;
		bots.avatars = 20;

		// 10 jackpot draw: roller/mask/strip/example
		GameObject drawTab = tab("jackpotDraw", canvas);
		GameObject drawRoller = node("roller", drawTab);
		GameObject example = node("example", node("strip", node("mask", drawRoller)), false);
		example.AddComponent<Image>();
		label("nick", node("label", example));
		JackpotDraw draw = drawRoller.AddComponent<JackpotDraw>();
		draw.example = example;
		draw.jackpot = jackpot;

		GameObject loading = node("loading", canvas);
		loading.AddComponent<Image>();
		loading.AddComponent<LoadingFader>();
		label("title", loading, "Loading...");

		tabs.menu = menu;
		tabs.options = options;
		tabs.cases = casesTab;
		tabs.opening = opening;
		tabs.opening_result = result;
		tabs.opening_prepare = prepareTab;
		tabs.mystery_opening_prepare = mysteryTab;
		tabs.inventory = inventoryTab;
		tabs.stats = statsTab;
		tabs.loadingScreen = loading;
		tabs.jackpot = jackpotTab;
		tabs.jackpotDraw = drawTab;
		tabs.skinsPreview = preview;
	}

	/// A purchase label: child 0 the title, child 1/0/0 the price.
	static GameObject iapLabel(string name, GameObject parent, IAPType type)
	{
		GameObject go = node(name, parent);
		label("title", go);
		label("price", node("box", node("button", go)));
		go.AddComponent<IAPLabel>().type = type;
		return go;
	}
}
