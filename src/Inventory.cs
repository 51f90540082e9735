/*
 * Keeps the player's skins in memory and in a binary save file. Awake picks the file path, loads
 * the file, and rewrites rarities if any knife is stored as PINK. Adding or removing a skin saves
 * the file unless told not to, and each removal records the skin's unique ID in toRemove. A
 * separate toJackpot list holds skins queued for a jackpot deposit, and BotCreator reads its total
 * value. Loads go through SkinSaveBinder, and a failed load copies the file to backupPath.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.IsolatedStorage;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    List<Skin> skins = new List<Skin>();
    string path;
    string backupPath;
    public bool CLEAR_EQ = false;
    public Text skinCounter;
    public bool eqOpenedFromJackpot;

    string emergencyPathLabel = "emergencyPath";

    /// <summary>
    /// Unique IDs of removed skins; removeSkin appends one on every call and isSetToRemove looks
    /// them up.
    /// </summary>
    public List<String> toRemove = new List<string>();

    //jackpot
    private List<Skin> toJackpot = new List<Skin>();

    /// <summary>
    /// Inventory size cap, shown in the counter text and checked by isLimitReached.
    /// </summary>
    public static int limit = 350;


    InventoryWrap invWrap = new InventoryWrap();
    string fileName = "eqdata.save";

    /// <summary>
    /// Restricts BinaryFormatter loads to the listed types, matched by full type name with the
    /// assembly name ignored. Any other type throws SerializationException, which loadFromFile
    /// catches.
    /// </summary>
    sealed class SkinSaveBinder : SerializationBinder
    {
        static readonly Type[] allowed =
        {
            typeof(List<Skin>), typeof(Skin), typeof(Skin[]), typeof(SkinRarity), typeof(SkinCondition),
            typeof(string)
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type t in allowed)
            {
                if (t.FullName == typeName)
                {
                    return t;
                }
            }

            throw new SerializationException("Type not allowed in inventory file: " + typeName);
        }
    }

    /// <summary>
    /// The PlayerPrefs flag is set by saveToFile after an IsolatedStorageException, and it pins
    /// later runs to persistentDataPath, with the backup beside it as in the editor.
    /// </summary>
    void Awake()
    {
        eqOpenedFromJackpot = false;
        if (PlayerPrefs.HasKey(emergencyPathLabel))
        {
            path = Application.persistentDataPath + "/eq.save";
            backupPath = Application.persistentDataPath + "/backup/eq.save";
            Debug.LogWarning("Using emergency path");
        }
        else if (Application.isEditor)
        {
            path = Application.persistentDataPath + "/eq.save";
            backupPath = Application.persistentDataPath + "/backup/eq.save";
        }
        else
        {
            path = "/data/data/com.obrivio.casesimulator/files/eq.save";
            backupPath = "/data/data/com.obrivio.casesimulator/files/backup/eq.save";
        }

        print(path);

        loadFromFile();
        // Any knife stored as PINK sets the flag. The repair then moves every skin's rarity,
        // knives and others alike, two places up the SkinRarity order and saves the result.
        bool fix = false;
        foreach (Skin s in skins)
        {
            if (WeaponUtils.getWeaponType(s.getWeapon()) == "Knife" && s.getSkinRarity() == SkinRarity.PINK)
            {
                fix = true;
            }
            print("Skin w eq: " + s.toInfoString() + " date:" + s.getDropDate());
        }

        if (fix)
        {
            Debug.LogWarning("FIXING INVENTORY");
            foreach (Skin skin in skins)
            {
                skin.setSkinRarity(skin.getSkinRarity() + 2);
            }

            saveToFile();
        }
    }

    public static Inventory getInstance()
    {
        // Looks up the object named GameManager on each call and returns its Inventory component.
        return GameObject.Find("GameManager").GetComponent<Inventory>();
    }

    /// <summary>
    /// A missing file leaves skins as it was, an empty list on first load. A file that cannot be
    /// read or deserialized (IOException, SerializationException) leads to the backup copy.
    /// </summary>
    public void loadFromFile()
    {
        try
        {
            if (File.Exists(path))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SkinSaveBinder();
                using (FileStream fs = File.Open(path, FileMode.Open))
                {
                    // The cast requires the file's root object to be a List<Skin>; the binder has
                    // already rejected types outside its list.
                    skins = (List<Skin>) bf.Deserialize(fs);
                    fs.Close();
                }
            }
        }
        catch (Exception ex) when (ex is IOException || ex is SerializationException)
        {
            Debug.LogError(ex.Message + " " + ex.StackTrace);
            InfoToast.showToast("Error while reading inventory from file. Backup created.", 3);
            try
            {
                // File.Copy without overwrite throws when a backup already exists or its folder is
                // missing; both are IOExceptions and are only logged.
                File.Copy(path, backupPath);
                Debug.LogError("backup created");
            }
            catch (IOException ex2)
            {
                Debug.LogError("failed to create backup");
                Debug.LogError(ex2.Message + " " + ex2.StackTrace);
            }
        }


        // Runs after the load, so with CLEAR_EQ set the loaded skins are discarded and an empty
        // list is written over the file.
        if (CLEAR_EQ)
        {
            skins.Clear();
            saveToFile();
        }
    }

    public void saveToFile()
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create replaces any existing file, so each save writes the full list.
            FileStream fs = File.Create(path);
            bf.Serialize(fs, skins);
            fs.Close();
        }
        catch (IsolatedStorageException ex)
        {
            // The save moves to persistentDataPath and sets the PlayerPrefs flag that makes Awake
            // use that path on later runs; backupPath keeps its old value here. Exception types
            // other than IsolatedStorageException are not caught.
            Debug.LogWarning("IsolatedStorageException: " + ex.ToString());
            path = Application.persistentDataPath + "/eq.save";
            PlayerPrefs.SetString(emergencyPathLabel, path);
            PlayerPrefs.Save();
            BinaryFormatter bf = new BinaryFormatter();
            FileStream fs = File.Create(path);
            bf.Serialize(fs, skins);
            fs.Close();
        }
    }

    public string serializeSkins(InventoryWrap wrap)
    {
        // XML form of the given wrapper, built from public fields; it is separate from the binary
        // save file.
        XmlSerializer serializer = new XmlSerializer(typeof(InventoryWrap));
        using (StringWriter textWriter = new StringWriter())
        {
            serializer.Serialize(textWriter, wrap);
            return textWriter.ToString();
        }
    }

    public void addSkin(Skin skin, bool save)
    {
        skins.Add(skin);
        if (save)
        {
            saveToFile();
        }
    }

    public void addSkin(Skin skin)
    {
        addSkin(skin, true);
    }

    public bool containsSkin(Skin skin)
    {
        return skins.Contains(skin);
    }

    public void removeSkin(Skin skin)
    {
        removeSkin(skin, true);
    }

    public void removeSkin(Skin skin, bool save)
    {
        // Remove matches by reference, since Skin does not override Equals; a skin not in the list
        // is still saved, counted and recorded in toRemove.
        skins.Remove(skin);

        if (save)
        {
            saveToFile();
        }

        updateCounterInfo();

        // getUniqueID can assign a random timestamp to a skin that has none, and that stored value
        // becomes part of the recorded ID.
        toRemove.Add(skin.getUniqueID());
        print("Dodanie do listy 'to remove' skina " + skin.getUniqueID());
    }

    public float getInventoryValue()
    {
        float val = 0;

        foreach (Skin s in skins)
        {
            val += s.getPrice();
        }

        return val;
    }

    public void updateCounterInfo()
    {
        // e.g. 12 skins gives "12/350 " followed by the translated word for skins.
        if (skinCounter != null)
            skinCounter.text = skins.Count + "/" + limit + " " + Translator.getInstance().getTranslation(Strings.SKINS);
    }

    public List<Skin> getSkins()
    {
        return skins;
    }

    public bool isLimitReached()
    {
        // True from 350 skins on, that is once the count reaches limit.
        if (skins.Count >= limit)
        {
            return true;
        }

        return false;
    }

    public Skin getRandomSkin()
    {
        if (skins.Count < 1)
        {
            return null;
        }

        // The int upper bound of Range is exclusive, so every index is reachable.
        return skins[UnityEngine.Random.Range(0, skins.Count)];
    }

    public bool isSetToRemove(string id)
    {
        return toRemove.Contains(id);
    }

    #region jackpot

    public void addToJackpotList(Skin skin)
    {
        // The deposit queue is kept apart from skins, and nothing is written to file here.
        toJackpot.Add(skin);
    }

    public void removeFromJackpotList(Skin skin)
    {
        toJackpot.Remove(skin);
    }

    public void clearJackpotList()
    {
        toJackpot.Clear();
    }

    public List<Skin> getJackpotList()
    {
        return toJackpot;
    }

    public bool isInJackpotList(Skin skin)
    {
        // Contains compares by reference.
        return toJackpot.Contains(skin);
    }

    public float getJackpotDepositValue()
    {
        // Sum of queued prices, 0 for an empty queue; BotCreator compares it with 3000.
        float v = 0;
        foreach (Skin skin in toJackpot)
        {
            v += skin.getPrice();
        }

        return v;
    }

    public bool isLegendaryInDeposit()
    {
        bool res = false;
        foreach (Skin skin in toJackpot)
        {
            // The result is true if any queued skin costs more than 5000.
            if (skin.getPrice() > 5000)
            {
                res = true;
            }
        }

        return res;
    }

    #endregion

    public void inventoryBackPressed()
    {
        // Returns to the jackpot tab when the inventory was opened from there, otherwise to the
        // menu, and clears the flag in both cases.
        if (eqOpenedFromJackpot)
        {
            TabManager.getInstance().openTab(TabManager.JACKPOT);
        }
        else
        {
            TabManager.getInstance().openTab(TabManager.MENU);
        }

        eqOpenedFromJackpot = false;
    }
}

/// <summary>
/// Root element SkinList, with each skin written as a Skin element inside Skins.
/// </summary>
[XmlRoot("SkinList")]
public class InventoryWrap
{
    [XmlArray("Skins"), XmlArrayItem("Skin")]
    public List<Skin> skins = new List<Skin>();
}
