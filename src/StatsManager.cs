/*
 * Keeps the player's counters and settings in PlayerPrefs under the string keys held in its
 * fields, and reports some events to the leaderboard, achievement and analytics wrappers. Gameplay
 * code calls the report and add methods, which read a value through getInt or getFloat, write it
 * back changed and mostly call PlayerPrefs.Save; the stats tab reads the same keys back. Booleans
 * are stored as ints, and only 1 counts as true. Start copies the stored sound and notification
 * choices into the UI toggles, and checkNotification asks the player once through a message box
 * whose answer arrives in reminderDecision.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PoqXert.MessageBox;


public class StatsManager : MonoBehaviour {

    /// <summary>
    /// Only assigned in Start, and checkNotification reads it, so that method depends on Start
    /// having run first.
    /// </summary>
    private Translator translator;

    /// <summary>
    /// Cache for isTutorialCompleted; this class only ever changes it from false to true.
    /// </summary>
    private bool tutorialCompleted;
    public readonly string soundlabel = "settings_sound";
    public bool sound;

    public Toggle soundtoggle;
    public bool notifications;
    public Toggle notificationsToggle;


    public readonly string caselabel = "cases_opened";
    public readonly string stattraklabel = "stattraks_dropped";
    public readonly string moneySpend = "money_spend";
    public readonly string moneyEarned = "money_earned";
    public readonly string contractsCreated = "contracts_created";
    public readonly string jackpotsPlayed = "jackpotsPlayed";
    public readonly string jackpotsWon = "jackpotsWon";
    public readonly string notificationsSet = "notificationsSet";
    public readonly string notificationsLabel = "notifications";
    public readonly string tutorial = "tutorial";

    void Start()
    {
        sound = isSound();
        soundtoggle.isOn = sound;
        // The notifications toggle is only synced after the player has answered, because
        // notificationsSet is written only by setNotifications.
        if (PlayerPrefs.HasKey(notificationsSet)) {
            notifications = getNotifications();
            notificationsToggle.isOn = notifications;
        }

        translator = Translator.getInstance();
     
    }
    public void addCaseOpened(Case cs) {
        // Per-case counter key: the case's name format followed by _opened, the same key
        // getCaseOpened reads.
        string name = cs.getNameFormat() + "_opened";
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + 1);
        int total = getInt(caselabel) + 1;
        PlayerPrefs.SetInt(caselabel, total);
        // Every freeMysteryDelay-th opening in the running total grants an extra mystery case;
        // with a delay of 10, totals 10, 20 and 30 trigger it.
        if (total % MysteryOpeningPrepare.freeMysteryDelay == 0)
        {
            MysteryOpeningPrepare.addAdditionalCase();
        }

        // The case's key price is added to the running total of money spent that the stats tab
        // shows.
        PlayerPrefs.SetFloat(moneySpend, getFloat(moneySpend) + cs.keyPrice);


        PlayerPrefs.Save();
        // The leaderboard receives the new running total, not an increment.
        GooglePlayWrapper.getInstance().postToLeaderboard("LEADERBOARD_ID_CASES_OPENED", total);
        // Souvenir is checked first, so a souvenir case never counts toward the mystery
        // achievement.
        if (cs.souvenir)
        {
            GooglePlayWrapper.getInstance().increaseAchievement("ACHIEVEMENT_ID_SOUVENIR_CASE");
        }
        else if (cs.shortName == "mysteryCase")
        {
            GooglePlayWrapper.getInstance().increaseAchievement("ACHIEVEMENT_ID_MYSTERY_CASE");
        }

        AnalyticsWrapper.logEvent("opened_" + cs.shortName);


    }
    public void reportDrop(Skin skin, Case cs) {
        // Key is dropped_ plus the lowercase rarity name, the same form getDroppedByRarity builds
        // when reading.
        string rarity = "dropped_" + skin.getSkinRarity().ToString().ToLower();
        PlayerPrefs.SetInt(rarity, getInt(rarity) + 1);

        if (skin.isStatTrak()) {
            PlayerPrefs.SetInt(stattraklabel, getInt(stattraklabel) + 1);
        }

        PlayerPrefs.Save();
    }

    public void jackpotWinner(float value)
    {

        PlayerPrefs.SetInt(jackpotsWon, getInt(jackpotsWon) + 1);
        PlayerPrefs.Save();
        GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_JACKPOT_WINNER");
        AnalyticsWrapper.logEvent("jackpotWinner", value);
    }

    public void jackpotEnter(float value , float chances)
    {
        PlayerPrefs.SetInt(jackpotsPlayed, getInt(jackpotsPlayed) + 1);
        PlayerPrefs.Save();
        AnalyticsWrapper.logEvent("jackpotEnter", value);
        AnalyticsWrapper.logEvent("jackpotEnterChances", chances);
    }

    public void reportContract(SkinRarity r) {
        PlayerPrefs.SetInt(contractsCreated, getInt(contractsCreated)+1);
        PlayerPrefs.Save();
        // Analytics receives the rarity's hash code as the event value.
        AnalyticsWrapper.logEvent("contractCreated", r.GetHashCode());
    }

    public int getDroppedByRarity(SkinRarity r) {
        string rarity = "dropped_" + r.ToString().ToLower();
        return getInt(rarity);
    }

    public int getTotalCasesDropped() {
        return getInt(caselabel);
    }

    public void addMoneyEarned(float cash) {
        PlayerPrefs.SetFloat(moneyEarned, getFloat(moneyEarned) + cash);
    }

    /// <summary>
    /// Returns 0 for an unknown key and also stores that 0 and saves, so every read creates the
    /// key; getFloat does the same for floats.
    /// </summary>
    public int getInt(string label) {
        if (PlayerPrefs.HasKey(label))
        {
            return PlayerPrefs.GetInt(label);
        } else
        {
            PlayerPrefs.SetInt(label, 0);
            PlayerPrefs.Save();
            return 0;
        }
    }

    public float getFloat(string label)
    {
        if (PlayerPrefs.HasKey(label))
        {
            return PlayerPrefs.GetFloat(label);
        }
        else
        {
            PlayerPrefs.SetFloat(label, 0);
            PlayerPrefs.Save();
            return 0;
        }
    }

    /// <summary>
    /// Same create-on-read behaviour as getInt, for the per-case counter written by addCaseOpened.
    /// </summary>
    public int getCaseOpened(Case cs) {
        string name = cs.getNameFormat() + "_opened";
        if (PlayerPrefs.HasKey(name))
        {
            return PlayerPrefs.GetInt(name);
        }
        else
        {
            PlayerPrefs.SetInt(name, 0);
            PlayerPrefs.Save();
            return 0;

        }
    }

    /// <summary>
    /// A true result is cached, so later calls skip PlayerPrefs; a false result is read again on
    /// each call.
    /// </summary>
    public bool isTutorialCompleted() {
        if (tutorialCompleted) return true;
        tutorialCompleted = getBool(tutorial);
        return tutorialCompleted;
    }
    public void setTutorialCompleted() {
        setBool(tutorial, true);
        tutorialCompleted = true;
    }

    /// <summary>
    /// Stores true as 1 and false as 0, and saves immediately.
    /// </summary>
    public void setBool(string label, bool value) {
        int i = 0;
        if (value) i = 1;
        PlayerPrefs.SetInt(label, i);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key reads as false and, unlike getInt, is not created.
    /// </summary>
    public bool getBool(string label) {
        if (PlayerPrefs.HasKey(label))
        {
            int i = PlayerPrefs.GetInt(label);
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Writes the choice under both notification keys, so notificationsSet then exists and
    /// checkNotification stops asking; it also updates the field and the toggle.
    /// </summary>
    public void setNotifications(bool b)
    {
        setBool(notificationsLabel, b);
        setBool(notificationsSet, b);
        print("Setting Notifications to " + b);
        
        notifications = b;
        notificationsToggle.isOn = b;
        
    }

    /// <summary>
    /// The question is shown only while notificationsSet has never been written. The translated
    /// text is split at its middle character onto two lines: a 9-character text gives 4 characters,
    /// a line break, then 5, and the split can fall inside a word.
    /// </summary>
    public void checkNotification() {
        if (!PlayerPrefs.HasKey(notificationsSet))
        {
            print("notyfikacje nie zostaly okreslone");
            var text = translator.getTranslation(Strings.REMINDER_QUESTION);
            var half = text.Length / 2;
            var first = text.Substring(0, half);
            var second = text.Substring(half);
            MsgBox.Show(0, first + "\n" + second, translator.getTranslation(Strings.NOTIFICATIONS), MsgBoxButtons.YES_NO, MsgBoxStyle.Question, this.reminderDecision, true, translator.getTranslation(Strings.YES), translator.getTranslation(Strings.NO), String.Empty);
        } else
        {
            print("notyfikacje zostaly juz okreslone");
        }

    }
    /// <summary>
    /// Callback for the reminder box: closes it, then stores the answer; a yes also asks the
    /// mystery screen to show its notification, and any other result only closes the box.
    /// </summary>
    public void reminderDecision(int id, DialogResult btn)
    {
        MsgBox.Close();
        if (btn == DialogResult.YES)
        {
            setNotifications(true);
            MysteryOpeningPrepare.getInstance().showNotification();
        } else if (btn ==  DialogResult.NO)
        {
            setNotifications(false);
        }
    }

    /// <summary>
    /// A missing key is stored as -1, which later reads back as false because only 1 counts as
    /// true.
    /// </summary>
    public bool getNotifications() {
        if (PlayerPrefs.HasKey(notificationsLabel))
        {
            int i = PlayerPrefs.GetInt(notificationsLabel);
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            PlayerPrefs.SetInt(notificationsLabel, -1);
            print("Setting Notifications to -1");
            PlayerPrefs.Save();
            return false;
        }
    }

    public void setSound(bool b)
    {
        sound = b;
        int i = 0;
        if (b) i = 1;
        PlayerPrefs.SetInt(soundlabel, i);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sound defaults to on: a missing key is stored as 1 and true is returned.
    /// </summary>
    public bool isSound() {
        if (PlayerPrefs.HasKey(soundlabel))
        {
            int i = PlayerPrefs.GetInt(soundlabel);
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            PlayerPrefs.SetInt(soundlabel, 1);
            PlayerPrefs.Save();
            return true;
        }
    }

    /// <summary>
    /// Searches the scene for the object named GameManager on every call rather than caching it.
    /// </summary>
    public static StatsManager getInstance() {
        return GameObject.Find("GameManager").GetComponent<StatsManager>();
    }
}
