// Stand-in for the three servers the game's scripts name (stubs/Server), one web app on 127.0.0.1:
// - www.studio.example: the studio's web space, the settings files and the campaign image, plain
//   files served as they are from the folder `WwwRoot` (default www/ beside this file);
// - jackpot.skins.example:8000: the pool of cheap and expensive skins for the jackpot bots, drawn at
//   random from the game's own case and knife lists (`Assets`, default ../../Assets), in dollars;
// - steamcommunity.com: the market's price overview for one item, in euro.
// The game reaches it unchanged through http_proxy=http://127.0.0.1:<port>: a proxied request keeps
// its original host in Request.Host, and the app routes by that host.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null)
	builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping);
string root = builder.Environment.ContentRootPath;
string www = Path.GetFullPath(Path.Combine(root, builder.Configuration["WwwRoot"] ?? "www"));
string assets = Path.GetFullPath(Path.Combine(root, builder.Configuration["Assets"] ?? "../../Assets"));

// The catalogue: every skin of the case lists and every knife finish, with its base price in euro.
string[] packages = { "cobblestone", "overpass", "cache", "mirage", "dust2", "nuke" };
double[] rarityPrice = { 0.05, 0.1, 0.3, 1.5, 6, 25 };
const double knifePrice = 120;
string[] conditions = { "Factory New", "Minimal Wear", "Field-Tested", "Well-Worn", "Battle-Scarred" };
double[] conditionFactor = { 1.6, 1.2, 1, 0.8, 0.7 };

var items = new List<Item>();
foreach (string file in Directory.GetFiles(Path.Combine(assets, "Cases"), "*.json"))
	foreach (JsonElement w in Weapons(file))
		items.Add(new Item(w.GetProperty("weapon").GetString()!, w.GetProperty("skin").GetString()!,
			rarityPrice[w.GetProperty("rarity").GetInt32()], false, packages.Contains(Path.GetFileNameWithoutExtension(file))));
foreach (string file in Directory.GetFiles(Path.Combine(assets, "Knives"), "*.json"))
	foreach (JsonElement w in Weapons(file))
		if (w.GetProperty("skin").GetString() != "★")
			items.Add(new Item(w.GetProperty("weapon").GetString()!.TrimStart('★', ' '), w.GetProperty("skin").GetString()!, knifePrice, true, false));
var known = new Dictionary<string, Item>();
foreach (Item it in items)
	known.TryAdd(it.Name.ToLowerInvariant(), it);
Console.WriteLine($"Catalogue: {items.Count} items from {assets}; www: {www}");

var app = builder.Build();

app.MapWhen(c => c.Request.Host.Host == "www.studio.example",
	b => b.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(www), ServeUnknownFileTypes = true }));

// ?limit=&expensive_treshold=&expensive_count= : `limit` items below the threshold (dollars) and
// `expensive_count` items at or above it, each {"<market name>":{"value":<dollars>}}.
app.MapGet("/cheap_expensive", (int limit, double expensive_treshold, int expensive_count) =>
{
	var cheap = new List<object>();
	var expensive = new List<object>();
	var names = new HashSet<string>();
	for (int i = 0; i < 100000 && (cheap.Count < limit || expensive.Count < expensive_count); i++)
	{
		Item it = items[Random.Shared.Next(items.Count)];
		int c = Random.Shared.Next(conditions.Length);
		bool statTrak = !it.Knife && !it.Package && Random.Shared.Next(8) == 0;
		// The game's own item names: "StatTrak " without the trade mark sign, knives without the star.
		string name = (statTrak ? "StatTrak " : "") + it.Name + " (" + conditions[c] + ")";
		double dollars = Math.Round(Euro(it, c, statTrak, false) * 1.1, 2);
		bool isCheap = dollars < expensive_treshold;
		var list = isCheap ? cheap : expensive;
		if (list.Count < (isCheap ? limit : expensive_count) && names.Add(name))
			list.Add(new Dictionary<string, object> { [name] = new { value = dollars } });
	}
	return new { cheap, expensive };
}).RequireHost("jackpot.skins.example");

// ?appid=730&currency=3&market_hash_name=<[★ ][StatTrak™ ][Souvenir ]weapon | skin (Condition)>
app.MapGet("/market/priceoverview", (string? market_hash_name) =>
{
	string n = (market_hash_name ?? "").Trim();
	bool star = Strip(ref n, "★ "), statTrak = Strip(ref n, "StatTrak™ "), souvenir = Strip(ref n, "Souvenir ");
	int p = n.LastIndexOf(" (");
	int c = p < 0 || !n.EndsWith(')') ? -1
		: Array.FindIndex(conditions, x => x.Equals(n[(p + 2)..^1], StringComparison.OrdinalIgnoreCase));
	if (c < 0 || !known.TryGetValue(n[..p].ToLowerInvariant(), out Item? it) || it.Knife != star)
		return Results.Json(new { success = false });
	double euro = Euro(it, c, statTrak, souvenir);
	return Results.Json(new
	{
		success = true,
		lowest_price = Money(Math.Max(0.03, Math.Round(euro * 0.93, 2))),
		volume = (1 + Hash(n) % 300).ToString(CultureInfo.InvariantCulture),
		median_price = Money(euro)
	});
}).RequireHost("steamcommunity.com");

app.Run();

// Price rule shared by both answers: rarity (or knife) price x condition x 3 for StatTrak x 2 for
// Souvenir x a stable factor 0.5..2.5 from the skin's name.
double Euro(Item it, int condition, bool statTrak, bool souvenir) =>
	Math.Max(0.03, Math.Round(it.Price * conditionFactor[condition] * (statTrak ? 3 : 1) * (souvenir ? 2 : 1)
		* (0.5 + Hash(it.Name) % 2001 / 1000.0), 2));

static uint Hash(string s)
{
	uint h = 2166136261;
	foreach (char ch in s.ToLowerInvariant())
		h = (h ^ ch) * 16777619;
	return h;
}

static string Money(double euro) => euro.ToString("0.00", CultureInfo.InvariantCulture).Replace('.', ',') + "&#8364;";

static bool Strip(ref string s, string prefix)
{
	if (!s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
		return false;
	s = s[prefix.Length..];
	return true;
}

static JsonElement.ArrayEnumerator Weapons(string file) =>
	JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("weapons").EnumerateArray();

record Item(string Title, string Skin, double Price, bool Knife, bool Package)
{
	public string Name => Title + " | " + Skin;
}
