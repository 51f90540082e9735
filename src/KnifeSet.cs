/*
 * Parses one knife type's skin list from JSON, giving each entry the knife's name as its weapon
 * and GOLD as its rarity. The entries are split by skin name into a chroma list and a regular
 * list, and getRandomKnife draws from one list or the other. Image downloads and test-mode price
 * URLs are handled as the entries are read.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

[System.Serializable]
public class KnifeSet
{
    public string knifeName;
    public bool DOWNLOAD_IMAGES;
    public TextAsset skinsRawInfo;
    public KnifeType type;

    private List<Skin> skins = new List<Skin>();
    private List<Skin> chromaSkins = new List<Skin>();

    public void createList()
    {
        string queryURLs = string.Empty;
        // One-time fill: once skins holds entries, later calls do nothing.
        if (skins.Count == 0)
        {
            var dict = Json.Deserialize(skinsRawInfo.text) as Dictionary<string, System.Object>;
            List<object> weapons = (List<object>) dict["weapons"];
            for (int i = 0; i < weapons.Count; i++)
            {
                Dictionary<string, System.Object> currentSkin = (Dictionary<string, System.Object>) weapons[i];
                string skinName = (string) currentSkin["skin"];

                // An entry whose skin is exactly "★" is skipped and reaches neither list.
                if (skinName == "★")
                    continue;
                Skin skin = new Skin(knifeName, skinName, SkinRarity.GOLD);

                // These six names go to chromaSkins only, so the parameterless getRandomKnife
                // never returns them.
                if (skinName=="Damascus Steel" || skinName == "Doppler" || skinName == "Marble Fade" || skinName == "Tiger Tooth" || skinName == "Rust Coat" ||
                    skinName == "Ultraviolet")
                {
                    chromaSkins.Add(skin);
                }
                else
                {
                    skins.Add(skin);
                }

                if (DOWNLOAD_IMAGES)
                {
                    GameObject.Find("GameManager")
                        .GetComponent<SkinDownloader>()
                        .download((string) currentSkin["imgsrc"], skin.getID());
                }

                // In test mode about 32% of entries get a random condition and a logged price
                // query URL.
                if (AppManager.testMode && UnityEngine.Random.value < 0.32)
                {
                    skin.setCondition(BotCreator.getRandomCondition());
                    queryURLs += skin.getQueryURL() + "\n";
                }
            }

            Debug.Log(knifeName.ToUpper() + "\n" + queryURLs);
        }
    }

    public Skin getRandomKnife()
    {
        // Precondition: createList must have filled skins, since Range(0, 0) returns 0 and
        // indexing an empty list throws.
        int rnd = UnityEngine.Random.Range(0, skins.Count);
        return skins[rnd];
    }

    public Skin getRandomKnife(bool onlychroma)
    {
        if (onlychroma)
        {
            int rnd = UnityEngine.Random.Range(0, chromaSkins.Count);
            return chromaSkins[rnd];
        }

        // Passing false gives null.
        return null;
    }

    public List<Skin> getSkins()
    {
        return skins;
    }
}
