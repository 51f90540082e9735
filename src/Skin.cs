/*
 * Describes one skin item: weapon, skin name, rarity, wear, StatTrak and souvenir flags, price and
 * origin. getID builds a name key shared by every skin with the same weapon and skin name, and
 * getUniqueID adds a per-item timestamp to that key. setCondition applies fixed wear rules for
 * certain skin names. getQueryURL and getMarketURL turn the title, name and wear into Steam
 * Community Market request strings. Public fields and the parameterless constructor let the type
 * pass through both BinaryFormatter and XmlSerializer.
 */
using UnityEngine;

[System.Serializable]
public class Skin
{
    /// <summary>
    /// Defaults for constructors that do not set these: FIELD_TESTED wear and BLUE rarity.
    /// </summary>
    public SkinCondition con = SkinCondition.FIELD_TESTED;
    public SkinRarity rarity = SkinRarity.BLUE;
    public string id, weapon, skinName;
    public bool stattrak;
    public bool souvenir;
    public string caseName = string.Empty;
    public float price;
    /// <summary>
    /// These stay empty unless setDate and setTimestamp run; only the two-name, full and copy
    /// constructors call them.
    /// </summary>
    public string dropDate = string.Empty;
    public string timestamp = string.Empty;
    /// <summary>
    /// Once true, setCondition ignores all later calls.
    /// </summary>
    public bool conditionChanged;

    /// <summary>
    /// Holds the flag set by setBotOwnership, read by isBotOwnership and carried over by the copy
    /// constructor.
    /// </summary>
    public bool jackpot;
    public bool fromJackpot;

    public Skin()
    {
    }

    public Skin(string weapon, string skinName, SkinRarity rarity)
    {
        this.weapon = weapon;
        this.skinName = skinName;
        this.rarity = rarity;
    }

    public Skin(string weapon, string skinName)
    {
        this.weapon = weapon;
        this.skinName = skinName;
        setDate();
        setTimestamp();
    }

    public Skin(string weapon, string skinName, SkinRarity rarity, Case cs)
    {
        this.weapon = weapon;
        this.skinName = skinName;
        this.rarity = rarity;
        caseName = cs.shortName;
    }

    public Skin(string weapon, string skinName, int rarity, Case cs)
    {
        this.weapon = weapon;
        this.skinName = skinName;
        caseName = cs.shortName;
        resolveRarity(rarity);
    }

    public Skin(string weapon, string skinName, SkinRarity rarity, SkinCondition condition, bool stattrak,
        bool souvenir, string caseName, float price)
    {
        this.weapon = weapon;
        this.skinName = skinName;
        this.rarity = rarity;
        con = condition;
        this.stattrak = stattrak;
        this.souvenir = souvenir;
        this.caseName = caseName;
        this.price = price;
        setDate();
        setTimestamp();
    }

    /// <summary>
    /// Copies the item data and both jackpot flags but takes a new drop date and timestamp, so the
    /// copy has its own unique ID; conditionChanged is not copied.
    /// </summary>
    public Skin(Skin skin)
    {
        this.weapon = skin.getWeapon();
        this.skinName = skin.getSkinName();
        this.rarity = skin.getSkinRarity();
        this.caseName = skin.getCaseName();
        this.price = skin.getPrice();
        this.con = skin.getCondition();
        this.stattrak = skin.isStatTrak();
        this.souvenir = skin.isSouvenir();
        this.jackpot = skin.isBotOwnership();
        this.fromJackpot = skin.isFromJackpot();
        setDate();
        setTimestamp();
    }

    void setTimestamp()
    {
        // Combines the current time down to ten-thousandths of a second with 14 characters drawn
        // from chars. The whole string, random part included, is passed to DateTime.ToString as
        // the format.
        System.DateTime now = System.DateTime.Now;
        string random = string.Empty;
        string chars = "ABCDEFGHIJKLMNOQPRSTUWVXYZabcdefghijklmnoqprstuwvxyz1234567890";
        for (int i = 0; i < 14; i++)
        {
            random += chars[UnityEngine.Random.Range(0, chars.Length)];
        }

        timestamp = now.ToString("yyyyMMddHHmmssffff/" + random);
    }

    public string getTimestamp()
    {
        // Fallback for skins built without a timestamp: a number from 0 to 999999 is stored, so
        // later calls return the same value.
        if (string.IsNullOrEmpty(timestamp) || timestamp == string.Empty)
        {
            timestamp = UnityEngine.Random.Range(0, 1000000).ToString();
        }

        return timestamp;
    }

    public string getID()
    {
        // Spaces and hyphens are dropped and the rest is lowercased; e.g. weapon "AWP" and skin
        // "Tiger Tooth" give "awp_tigertooth".
        string name = weapon.Replace(" ", string.Empty).Replace("-", string.Empty).ToLower();
        string skin = skinName.Replace(" ", string.Empty).Replace("-", string.Empty).ToLower();
        return name + "_" + skin;
    }

    public string getUniqueID()
    {
        return getID() + "_" + getTimestamp();
    }

    public string getWeapon()
    {
        return weapon;
    }

    public string getSkinName()
    {
        return skinName;
    }

    public float getPrice()
    {
        return price;
    }

    public void setPrice(float price)
    {
        this.price = price;
    }

    public string getDropDate()
    {
        return dropDate;
    }

    public void setBotOwnership(bool b)
    {
        this.jackpot = b;
    }

    public bool isBotOwnership()
    {
        return jackpot;
    }

    public void setFromJackpot(bool b)
    {
        fromJackpot = b;
    }

    public bool isFromJackpot()
    {
        return fromJackpot;
    }

    public void setDate()
    {
        System.DateTime now = System.DateTime.Now;
        dropDate = now.ToString("d MMM yyyy");
    }

    public string getFormattedTitle()
    {
        string title = string.Empty;
        // e.g. a GOLD StatTrak skin on weapon "AWP" gives "★ StatTrak™ AWP"; the skin name is not
        // part of the title.
        if (getSkinRarity() == SkinRarity.GOLD)
        {
            title = "★ ";
        }

        if (stattrak)
        {
            title += "StatTrak™ ";
        }

        if (souvenir)
        {
            title += "Souvenir ";
        }

        title += weapon;
        return title;
    }

    public SkinRarity getSkinRarity()
    {
        return rarity;
    }

    public void setSkinRarity(SkinRarity r)
    {
        this.rarity = r;
    }

    public string getCaseName()
    {
        return caseName;
    }

    public void setCaseName(string name)
    {
        this.caseName = name;
    }

    public void setCondition(SkinCondition condition)
    {
        // The forced wears below lock the condition. The plain branch at the end does not lock it,
        // so a later call can still change it.
        if (conditionChanged) return;
        // Blue Titanium becomes FACTORY_NEW whatever condition was passed.
        if (skinName == "Blue Titanium")
        {
            Debug.Log("Zamiana condition na factory new");
            this.con = SkinCondition.FACTORY_NEW;
            conditionChanged = true;
        }
        else if (skinName == "Doppler" || skinName == "Marble Fade" || skinName == "Tiger Tooth" || skinName == "Fade"
                 || skinName == "Lightning Strike" || skinName == "Golden Koi" || skinName == "Hypnotic"
                 || skinName == "Wings" || skinName == "Blue Titanium" || skinName == "Blaze"
                 || skinName == "Hot Rod" || skinName == "Icarus Fell" || skinName == "Chalice"
                 || skinName == "Knight" || skinName == "Dragon Tattoo" || skinName == "Graphite"
                 || skinName == "Cold Blooded" || skinName == "Silver" || skinName == "Ocean Foam")
        {
            // Range(1, 3) yields 1 or 2, an even split between FACTORY_NEW and MINIMAL_WEAR; the
            // passed condition is ignored.
            int cond = UnityEngine.Random.Range(1, 3);
            if (cond == 1)
            {
                Debug.Log("Zamiana condition na factory new");
                this.con = SkinCondition.FACTORY_NEW;
            }
            else
            {
                Debug.Log("Zamiana condition na minimal wear");
                this.con = SkinCondition.MINIMAL_WEAR;
            }

            conditionChanged = true;
        }
        else if ((skinName == "Asiimov" || skinName == "Chatterbox")
                 && (condition == SkinCondition.FACTORY_NEW || condition == SkinCondition.MINIMAL_WEAR))
        {
            // Asiimov or Chatterbox asked for FACTORY_NEW or MINIMAL_WEAR become FIELD_TESTED;
            // other wears for them fall to the last branch.
            Debug.Log("Zamiana condition na field tested");
            this.con = SkinCondition.FIELD_TESTED;
            conditionChanged = true;
        }
        else if (skinName == "Rust Coat")
        {
            // Rust Coat is forced to BATTLE_SCARRED.
            Debug.Log("Zamiana condition na battlescarred");
            this.con = SkinCondition.BATTLE_SCARRED;
            conditionChanged = true;
        }
        else
        {
            this.con = condition;
        }
    }

    public SkinCondition getCondition()
    {
        return con;
    }

    public void setStatTrak(bool b)
    {
        stattrak = b;
    }

    public bool isStatTrak()
    {
        return stattrak;
    }

    public void setSouvenir(bool b)
    {
        souvenir = b;
    }

    public bool isSouvenir()
    {
        return souvenir;
    }

    public string toInfoString()
    {
        return weapon + " | " + skinName + " | " + rarity + " | " + con + " | st:" + stattrak;
    }

    public Sprite getImage()
    {
        Sprite s = Resources.Load<Sprite>("SkinData/skins/" + getID());
        if (s == null)
        {
            Debug.Log("sprite to null");
        }

        return s;
    }

    public string getQueryURL(SkinCondition skincondition)
    {
        string link = "http://steamcommunity.com/market/priceoverview/?appid=730&currency=3&market_hash_name=";
        // The enum name has its underscores turned into hyphens, e.g. FIELD_TESTED becomes
        // FIELD-TESTED. FACTORY_NEW and MINIMAL_WEAR become FACTORY%20NEW and MINIMAL%20WEAR
        // instead.
        string cond = skincondition.ToString().Replace("_", "-");
        if (skincondition == SkinCondition.FACTORY_NEW || skincondition == SkinCondition.MINIMAL_WEAR)
        {
            cond = cond.Replace("-", "%20");
        }

        string skin = WWW.EscapeURL(getFormattedTitle());

        // e.g. AWP Redline at MINIMAL_WEAR ends in AWP%20|%20Redline%20%28MINIMAL%20WEAR%29, where
        // %28 and %29 are the encoded parentheses; in the skin name only spaces are encoded.
        link += skin + "%20|%20" + getSkinName().Replace(" ", "%20") + "%20%28" + cond + "%29";

        return link;
    }

    public string getMarketURL()
    {
        // Search query built from the escaped title and the escaped skin name, without the wear.
        string link = "http://steamcommunity.com/market/search?appid=730&q=";
        string skin = WWW.EscapeURL(getFormattedTitle());
        link += skin + "%20|%20" + WWW.EscapeURL(getSkinName());

        return link;
    }

    public string getQueryURL()
    {
        return getQueryURL(getCondition());
    }

    void resolveRarity(int r)
    {
        // Maps JSON rarity numbers 0 to 6 onto SkinRarity from WHITE up to GOLD; e.g. 4 gives
        // PINK, and any other number falls back to BLUE.
        switch (r)
        {
            case 0:
                rarity = SkinRarity.WHITE;
                break;
            case 1:
                rarity = SkinRarity.LIGHT_BLUE;
                break;
            case 2:
                rarity = SkinRarity.BLUE;
                break;
            case 3:
                rarity = SkinRarity.VIOLET;
                break;
            case 4:
                rarity = SkinRarity.PINK;
                break;
            case 5:
                rarity = SkinRarity.RED;
                break;
            case 6:
                rarity = SkinRarity.GOLD;
                break;
            default:
                rarity = SkinRarity.BLUE;
                break;
        }
    }
}
