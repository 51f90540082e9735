/*
 * Holds one case's skin list, which createList parses once from the JSON in skinsRawInfo, and a
 * rarity-indexed view of that list used for random draws. createList registers each skin's ID with
 * CaseManager and may start image downloads. In test mode it also gives higher-rarity skins a
 * random condition and logs their price query URLs. getSkinByRarity reads the rarity view.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

[System.Serializable]
public class Case
{
    private List<Skin> skins = new List<Skin>();
    public string name;
    public string shortName;
    public bool DOWNLOAD_IMAGES;
    public Sprite image;
    public Sprite keyImage;
    public TextAsset skinsRawInfo;
    public float keyPrice;
    public KnifeType knifeType;
    public bool souvenir;

    /// <summary>
    /// Maps each rarity to the skins of that rarity; every SkinRarity value has a key, possibly
    /// with an empty list.
    /// </summary>
    Dictionary<SkinRarity, List<Skin>> sorted;
    CaseManager manager;

    public Case(string name, string shortName, Sprite image, Sprite keyImage, TextAsset skinsInfo, float keyPrice,
        KnifeType knifeType, bool souvenir, bool download)
    {
        this.name = name;
        this.shortName = shortName;
        this.image = image;
        this.keyImage = keyImage;
        this.skinsRawInfo = skinsInfo;
        this.keyPrice = keyPrice;
        this.knifeType = knifeType;
        this.souvenir = souvenir;
        DOWNLOAD_IMAGES = download;
        manager = CaseManager.getInstance();
    }

    public void createList()
    {
        string queryURLs = string.Empty;
        // The guard makes createList a one-time fill; later calls find skins non-empty and do
        // nothing.
        if (skins.Count == 0)
        {
            var dict = Json.Deserialize(skinsRawInfo.text) as Dictionary<string, System.Object>;
            List<object> weapons = (List<object>) dict["weapons"];
            for (int i = 0; i < weapons.Count; i++)
            {
                Dictionary<string, System.Object> currentSkin = (Dictionary<string, System.Object>) weapons[i];
                string weapon = (string) currentSkin["weapon"];
                string skinName = (string) currentSkin["skin"];
                // The JSON number arrives boxed as a long, and unboxing must use that exact type
                // before the value is narrowed to int.
                int rarity = (int) (long) currentSkin["rarity"];
                Skin skin = new Skin(weapon, skinName, rarity, this);

                skins.Add(skin);
                manager.addSkinToGlobalList(skin.getID(), this);
                if (DOWNLOAD_IMAGES)
                {
                    GameObject.Find("GameManager")
                        .GetComponent<SkinDownloader>()
                        .download((string) currentSkin["imgsrc"], skin.getID());
                }

                // Test mode only: skins of VIOLET or higher get a random condition, so their query
                // URL names a concrete wear.
                if (AppManager.testMode && skin.getSkinRarity() >= SkinRarity.VIOLET)
                {
                    skin.setCondition(BotCreator.getRandomCondition());
                    queryURLs += skin.getQueryURL() + "\n";
                }


                // Rebuilt from the whole skins list after each added skin, so after the loop it
                // holds every parsed skin under its rarity.
                Dictionary<SkinRarity, List<Skin>> d = new Dictionary<SkinRarity, List<Skin>>();
                //inicjalizacja nowego obiektu
                foreach (SkinRarity sr in System.Enum.GetValues(typeof(SkinRarity)))
                {
                    d.Add(sr, new List<Skin>());
                }

                //przepisanie obiektów
                foreach (Skin s in skins)
                {
                    d[s.getSkinRarity()].Add(s);
                }

                sorted = d;
            }

            if (AppManager.testMode)
                Debug.Log(queryURLs);
        }
    }

    public List<Skin> getSkins()
    {
        return skins;
    }

    /// <summary>
    /// Linear scan that returns the first skin whose getID matches, or null when none does.
    /// </summary>
    public Skin getSkinByID(string id)
    {
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].getID() == id)
            {
                return skins[i];
            }
        }

        return null;
    }

    /// <summary>
    /// sorted is assigned only in createList, so that must run first. Picks uniformly among this
    /// case's skins of rarity r; null when it has none.
    /// </summary>
    public Skin getSkinByRarity(SkinRarity r)
    {
        if (!sorted.ContainsKey(r) || sorted[r].Count == 0)
        {
            return null;
        }

        int rnd = UnityEngine.Random.Range(0, sorted[r].Count);
        return sorted[r][rnd];
    }

    public string getNameFormat()
    {
        // Drops spaces and lowercases, e.g. a name of "My Case" gives "mycase".
        return name.Replace(" ", string.Empty).ToLower();
    }
}
