/*
 * Builds the list of openable cases in Start. Each case gets a display name, a short name, and
 * sprites and an info text asset looked up by name from lists filled in the Inspector, and then
 * every case builds its skin list. Position in the list matters: index 0 is the mystery case, the
 * last six are souvenir packages, and the integer ids used by setupOpening are list indexes. A map
 * from skin id to its case is filled through addSkinToGlobalList. Other components use this class
 * for lookups, for switching to the opening and result tabs, and for rarity-to-holder sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaseManager : MonoBehaviour {
	[Header("Holders")]
	[Space(12)]
	public Sprite goldHolder;
	public Sprite redHolder;
	public Sprite pinkHolder;
	public Sprite violetHolder;
	public Sprite blueHolder;
	public Sprite lightBlueHolder;
	public Sprite whiteHolder;

	[Header("Cases")]
	public List<Case> cases = new List<Case>();
	[Header("Case parts")]
	[Space(12)]
	public List<Sprite> images = new List<Sprite>();
	public List<Sprite> keyImages = new List<Sprite>();
	public List<TextAsset> infoFiles = new List<TextAsset>();
	/// <summary>
	/// Maps a skin id to its owning case; Dictionary.Add throws ArgumentException if an id is added
	/// twice.
	/// </summary>
	private Dictionary<string, Case> globalSkins = new Dictionary<string, Case>();

	void Start () {
		RareSkins.initList();
		cases.Clear();
		string cname = "mysteryCase";
		// Added first so that it sits at index 0: getRandomCase skips it and both name lookups
		// fall back to it. It uses the gift image and the falchionKey key sprite.
		cases.Add(new Case("Mystery Case", cname, getImage("gift"), getKeyImage("falchionKey"), getInfoAsset(cname), 0f, KnifeType.NORMAL_CHROMA, false, false));
		cname = "wildfire";
		cases.Add(new Case("Operation Wildfire Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 4.5f, KnifeType.BOWIE, false, false));
		cname = "revolver";
		cases.Add(new Case("Revolver Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.NORMAL, false, false));
		cname = "shadow";
		cases.Add(new Case("Shadow Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.SHADOW_DAGGERS, false, false));
		cname = "falchion";
		cases.Add(new Case("Falchion Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.FALCHION, false, false));
		cname = "chroma2";
		cases.Add(new Case("Chroma 2 Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.NORMAL_CHROMA, false, false));
		cname = "chroma";
		cases.Add(new Case("Chroma Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.NORMAL_CHROMA, false, false));
		cname = "vanguard";
		cases.Add(new Case("Operation Vanguard Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.NORMAL, false, false));
		cname = "breakout";
		cases.Add(new Case("Operation Breakout Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.BUTTERFLY, false, false));
		cname = "huntsman";
		cases.Add(new Case("Huntsman Weapon Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.72f, KnifeType.HUNTSMAN, false, false));
		cname = "phoenix";
		cases.Add(new Case("Operation Phoenix Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 2.35f, KnifeType.NORMAL, false, false));
		cname = "winterOffensive";
		cases.Add(new Case("Winter Offensive Case", cname, getImage(cname), getKeyImage(cname+"Key"), getInfoAsset(cname), 3.3f, KnifeType.NORMAL, false, false));
		cname = "esports2014";
		// Several cases share a key sprite, such as esportsKey here and key for the older weapon
		// cases.
		cases.Add(new Case("eSports 2014 Summer Case", cname, getImage(cname), getKeyImage("esportsKey"), getInfoAsset(cname), 2.4f, KnifeType.NORMAL, false, false));
		cname = "esports2013winter";
		cases.Add(new Case("eSports 2013 Winter Case", cname, getImage(cname), getKeyImage("esportsKey"), getInfoAsset(cname), 2.5f, KnifeType.NORMAL, false, false));
		cname = "esports2013";
		cases.Add(new Case("eSports 2013 Case", cname, getImage(cname), getKeyImage("esportsKey"), getInfoAsset(cname), 8f, KnifeType.NORMAL, false, false));
		cname = "bravo";
		cases.Add(new Case("Operation Bravo Case", cname, getImage(cname), getKeyImage("key"), getInfoAsset(cname), 9.5f, KnifeType.NORMAL, false, false));
		cname = "weaponcase3";
		cases.Add(new Case("CS:GO Weapon Case 3", cname, getImage(cname), getKeyImage("key"), getInfoAsset(cname), 2.45f, KnifeType.NORMAL, false, false));
		cname = "weaponcase2";
		cases.Add(new Case("CS:GO Weapon Case 2", cname, getImage(cname), getKeyImage("key"), getInfoAsset(cname), 3f, KnifeType.NORMAL, false, false));
		cname = "weaponcase1";
		cases.Add(new Case("CS:GO Weapon Case", cname, getImage(cname), getKeyImage("key"), getInfoAsset(cname), 6.4f, KnifeType.NORMAL, false, false));
		cname = "cobblestone";
		// The six souvenir packages come last, with NO_KNIVES and the true flag. getRandomCase
		// leaves out exactly six entries from the end, so adding a case after them changes which
		// ones can be drawn.
		cases.Add(new Case("Cobblestone Souvenir Package", cname, getImage(cname), getKeyImage("cobblestoneIcon"), getInfoAsset(cname), 25f, KnifeType.NO_KNIVES, true, false));
		cname = "overpass";
		cases.Add(new Case("Overpass Souvenir Package", cname, getImage(cname), getKeyImage("overpassIcon"), getInfoAsset(cname), 10f, KnifeType.NO_KNIVES, true, false));
		cname = "cache";
		cases.Add(new Case("Cache Souvenir Package", cname, getImage(cname), getKeyImage("cacheIcon"), getInfoAsset(cname), 5.5f, KnifeType.NO_KNIVES, true, false));
		cname = "mirage";
		cases.Add(new Case("Mirage Souvenir Package", cname, getImage(cname), getKeyImage("mirageIcon"), getInfoAsset(cname), 2.3f, KnifeType.NO_KNIVES, true, false));
		cname = "dust2";
		cases.Add(new Case("Dust II Souvenir Package", cname, getImage(cname), getKeyImage("dust2Icon"), getInfoAsset(cname), 6f, KnifeType.NO_KNIVES, true, false));
		cname = "nuke";
		cases.Add(new Case("Nuke Souvenir Package", cname, getImage(cname), getKeyImage("nukeIcon"), getInfoAsset(cname), 18f, KnifeType.NO_KNIVES, true, false));
		
		//create list of skins for each case
		foreach(Case c in cases){
			// Runs after the whole list is built, so every case exists before any skin list is
			// made.
			c.createList();
		}
	}

	public void addSkinToGlobalList(string id, Case cs){
		globalSkins.Add(id, cs);
	}

	public Case getCaseBySkinID(string id){
		// Unknown ids give null rather than an exception.
		if(globalSkins.ContainsKey(id)){
			return globalSkins[id];
		}
		return null;
	}
	
	/// <summary>
	/// Linear scan that skips empty slots and returns the first sprite whose name matches exactly.
	/// </summary>
	private Sprite getImage(string name){
		for(int i = 0; i < images.Count; i++){
			if(images[i] != null){
				if(name == images[i].name){
					return images[i];
				}
			}
		}
		return null;
	}

	private Sprite getKeyImage(string name){
		for(int i = 0; i < keyImages.Count; i++){
			if(keyImages[i] != null){
				if(name == keyImages[i].name){
					return keyImages[i];
				}
			}
		}
		return null;
	}
	
	private TextAsset getInfoAsset(string name){
		for(int i = 0; i < infoFiles.Count; i++){
			if(infoFiles[i] != null){
				if(name == infoFiles[i].name){
					return infoFiles[i];
				}
			}
		}
		return null;
	}

	public static CaseManager getInstance(){
		// Looks the object up on every call; GameObject.Find only finds an active object named
		// GameManager, and if there is none this throws.
		return GameObject.Find("GameManager").GetComponent<CaseManager>();
	}

	public void setupOpening(int id){
		// The id is a list index; a value outside 0 to Count-1 throws.
		Case c = cases[id];
		setupOpening(c);
	}

	public void setupOpening(Case cs){
		// Only the mystery case uses its own tab and prepare component; all others share
		// OpeningPrepare.
		if(cs.shortName == "mysteryCase"){
			gameObject.GetComponent<TabManager>().openTab(TabManager.MYSTERY);
			GameObject.Find("MysteryOpeningPrepare").GetComponent<MysteryOpeningPrepare>().setupTab(cs);
		}else{
			gameObject.GetComponent<TabManager>().openTab(TabManager.OPENING_PREPARE);
			GameObject.Find("OpeningPrepare").GetComponent<OpeningPrepare>().setupTab(cs);
		}
	}

	public void showResult(Skin skin, Case cs){
		gameObject.GetComponent<TabManager>().openTab(TabManager.OPENING_RESULT);
		GameObject.Find("OpeningResult").GetComponent<ResultsManager>().setupResult(skin, cs);
	}

	public Case getCaseByName(string name){
		foreach(Case c in cases){
			// Both sides are lowercased but spaces are removed only from the query: "Winter
			// Offensive" becomes "winteroffensive" and matches the shortName winterOffensive. No
			// match returns the mystery case at index 0.
			if(c.shortName.ToLower() == name.ToLower().Replace(" ", string.Empty)){
				return c;
			}
		}
		return cases[0];
	}

	private Case getCaseByLongName(string name){
		print("long name searching...");
		foreach(Case c in cases){
			// Exact, case-sensitive match on the display name, with the same fallback to index 0.
			if(c.name == name){
				return c;
			}
		}
		return cases[0];
	}
	
	public Case getRandomCase(){
		// The int overload of Random.Range leaves out its upper bound. With 25 cases this is
		// Range(1, 19), so only the regular cases 1 to 18 can be drawn: the mystery case at 0 and
		// the six souvenir packages at the end are left out.
		return cases[Random.Range(1, (cases.Count-6))];
	}
	
	public Sprite getHolder(SkinRarity r){
		switch(r){
			case SkinRarity.WHITE:
			return whiteHolder;
			case SkinRarity.LIGHT_BLUE:
			return lightBlueHolder;
			case SkinRarity.BLUE:
			return blueHolder;
			case SkinRarity.VIOLET:
			return violetHolder;
			case SkinRarity.PINK:
			return pinkHolder;
			case SkinRarity.RED:
			return redHolder;
			case SkinRarity.GOLD:
			return goldHolder;
		}
		// Rarities not listed in the switch get null.
		return null;
	}
}
