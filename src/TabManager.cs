/*
 * Switches between full-screen tab objects addressed by the integer ids in its static fields, so
 * that a tab opened through openTab replaces the one opened before it. Awake hides tabs 1 to 10
 * and shows the loading screen; after two seconds the screen fades out and the menu opens. Opening
 * a tab closes the previous one, enables the new tab's raycaster, scaler and canvas, and for some
 * tabs reports an interstitial ad place. openJackpotTab checks availability and the daily limit
 * before opening the jackpot tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PoqXert.MessageBox;
public class TabManager : MonoBehaviour {

    /// <summary>
    /// These ids must match the cases in getTabById.
    /// </summary>
    public static int MENU = 0;
    public static int OPTIONS = 1;
    public static int CASES = 2;
    public static int OPENING = 3;
    public static int OPENING_RESULT = 4;
    public static int OPENING_PREPARE = 5;
    public static int INVENTORY = 6;
    public static int STATS = 7;
    public static int MYSTERY = 8;
    public static int JACKPOT = 9;
    public static int JACKPOT_DRAW = 10;
    public static int SKINS_PREVIEW = 11;

    /// <summary>
    /// -1 means nothing has been opened yet, so the first openTab call has nothing to close.
    /// </summary>
    private int openedTab = -1;

    public GameObject menu;
    public GameObject options;
    public GameObject cases;
    public GameObject opening;
    public GameObject opening_result;
    public GameObject opening_prepare;
    public GameObject mystery_opening_prepare;
    public GameObject inventory;
    public GameObject stats;
    public GameObject loadingScreen;
    public GameObject jackpot;
    public GameObject jackpotDraw;
    public GameObject skinsPreview;

    private bool multiClickBlock;

    private AdHub adhub;

    private void Awake()
    {
        // Only ids 1 to 10 are closed here, so the menu (0) and the skins preview (11) keep their
        // state from the scene.
        for (int i = 1; i < 11; i++)
        {
            GameObject go = getTabById(i);
            if (go != null)
            {
                closeTab(go);
            }
        }
        adhub = AdHub.getInstance();
        loadingScreen.SetActive(true);
        StartCoroutine(loading());

    }

    IEnumerator loading()
    {
        yield return new WaitForSeconds(2f);
        loadingScreen.GetComponent<LoadingFader>().fadeOut();
        openTab(MENU);
    }

    public static TabManager getInstance() {
        return GameObject.Find("GameManager").GetComponent<TabManager>();
    }

    public void openTab(int id) {

        // While AppManager.hackDetected is set, openTab changes no tab at all.
        if (AppManager.hackDetected) return;


        if (openedTab != -1) {
            closeTab(openedTab);
        }
        GameObject tab = getTabById(id);
        tab.GetComponent<GraphicRaycaster>().enabled = true;
        tab.GetComponent<CanvasScaler>().enabled = true;
        tab.GetComponent<Canvas>().enabled = true;
        tab.SetActive(true);
        openedTab = id;
        // Only these tabs mark a place where an interstitial may be shown.
        if (id == MENU || id == CASES || id == OPENING_PREPARE || id == INVENTORY || id == JACKPOT || id == SKINS_PREVIEW)
        {
            adhub.reportInterstitalPlace();
        }
    }

    public void closeTab(int id)
    {
        GameObject tab = getTabById(id);

        closeTab(tab);
    }

    /// <summary>
    /// Disables the raycaster, scaler and canvas and then deactivates the object, reversing what
    /// openTab enables.
    /// </summary>
    public void closeTab(GameObject tab)
    {
        tab.GetComponent<GraphicRaycaster>().enabled = false;
        tab.GetComponent<CanvasScaler>().enabled = false;
        tab.GetComponent<Canvas>().enabled = false;
        tab.SetActive(false);
    }

    /// <summary>
    /// Unknown ids fall back to the menu object rather than null.
    /// </summary>
    public GameObject getTabById(int id)
    {
        switch (id)
        {
            case 0: return menu;
            case 1: return options;
            case 2: return cases;
            case 3: return opening;
            case 4: return opening_result;
            case 5: return opening_prepare;
            case 6: return inventory;
            case 7: return stats;
            case 8: return mystery_opening_prepare;
            case 9: return jackpot;
            case 10: return jackpotDraw;
            case 11: return skinsPreview;
            default: return menu;
        }
    }

    public void openJackpotTab() {
        JackpotItemsQuery.Instance.checkDownloadError();

        // The jackpot opens when more than 22 skins are loaded or bots are present, and only while
        // today's count is below the daily limit.
        if (JackpotItemsQuery.Instance.getSkinsCount() > 22 || JackpotManager.botsCount > 0)
        {
            if (JackpotManager.todayJackpots >= JackpotManager.jackpotDailyLimit) {
                InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_DAILY_LIMIT), 3);
                // multiClickBlock is never reset in this class, so the limit achievement is
                // requested at most once per instance, while the toast shows on every click.
                if (!multiClickBlock) {
                    GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_JACKPOT_LIMIT");
                }
                multiClickBlock = true;
                
            }
            else
            {
                openTab(JACKPOT);
                SoundPlayer.getInstance().playClick();

            }
        } else
        {
            print("PRAWDZIWA ILOSC: " + JackpotItemsQuery.Instance.getSkinsCount());
            InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_CLOSED), 3);
        }
    }
}
