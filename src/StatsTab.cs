/*
 * Builds a two-column statistics table: labels go under the first child of this object and values
 * under the second, each row cloned from the example object. insertStats clears both columns and
 * refills them from StatsManager, the currency formatter and the inventory value. It runs in Start
 * and again each time the tab is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsTab :  MonoBehaviour{
   
    /// <summary>
    /// Template row; it needs a child with a Text and an Image on its root, and it is hidden in
    /// Start so only the clones show.
    /// </summary>
    public GameObject example;

    private Color shadedRowColor = new Color(19f/255, 28f/255, 38f/255);

    private StatsManager stats;
    private Translator translator;

    /// <summary>
    /// Flipped after each value, so consecutive key and value pairs alternate between the template
    /// color and the shaded color.
    /// </summary>
    private bool shadedRow = false;

    /// <summary>
    /// Unity calls OnEnable before Start on the first enable, so this flag keeps insertStats from
    /// running before stats and translator are assigned.
    /// </summary>
    private bool ready = false;

    void Start()
    {
        translator = Translator.getInstance();
        example.SetActive(false);
        stats = StatsManager.getInstance();
        insertStats();
        ready = true;
    }

    void OnEnable() {
        if (ready)
        {
            insertStats();
        }
    }

    public void insertStats()
    {
        // Destroy only takes effect at the end of the frame, so childCount stays fixed while the
        // loop walks the children by index.
        for (int i =  0; i < transform.GetChild(0).childCount; i++)
        {
            Destroy(transform.GetChild(0).GetChild(i).gameObject);
        }
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            Destroy(transform.GetChild(1).GetChild(i).gameObject);
        }
        createKey(translator.getTranslation(Strings.TOTAL_CASES_OPENED));
        createValue(stats.getTotalCasesDropped());

        createKey(translator.getTranslation(Strings.BLUE_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.BLUE));

        createKey(translator.getTranslation(Strings.VIOLET_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.VIOLET));

        createKey(translator.getTranslation(Strings.PINK_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.PINK));

        createKey(translator.getTranslation(Strings.RED_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.RED));

        createKey(translator.getTranslation(Strings.GOLD_SKINS));
        createValue(stats.getDroppedByRarity(SkinRarity.GOLD));

        createKey(translator.getTranslation(Strings.STATTRAKS));
        createValue(stats.getInt(stats.stattraklabel));

        createKey(translator.getTranslation(Strings.MONEY_TOTAL_SPEND));
        // Money totals are converted with CurrencyManager.getPrice and followed by its currency
        // sign.
        createValue(CurrencyManager.getPrice(stats.getFloat(stats.moneySpend)) + CurrencyManager.getSign());

        createKey(translator.getTranslation(Strings.MONEY_TOTAL_EARNED));
        createValue(CurrencyManager.getPrice(stats.getFloat(stats.moneyEarned)) + CurrencyManager.getSign());

        createKey(translator.getTranslation(Strings.INVENTORY_VALUE));
        createValue(CurrencyManager.getPrice(Inventory.getInstance().getInventoryValue()) + CurrencyManager.getSign());

        createKey(translator.getTranslation(Strings.CONTRACTS_CREATED));
        createValue(stats.getInt(stats.contractsCreated));

        createKey(translator.getTranslation(Strings.STATS_JACKPOTS_WON));
        // Shown as won/played, so 2 wins out of 5 jackpots reads 2/5.
        createValue(stats.getInt(stats.jackpotsWon) + "/" + stats.getInt(stats.jackpotsPlayed));
    }

    /// <summary>
    /// Writes into the first Text under the given direct child of this object, not into the
    /// generated rows.
    /// </summary>
    public void setValue(int index, string value) {
        transform.GetChild(index).GetChild(0).GetComponent<Text>().text = value;
    }
    public void setValue(int index, int value) {
        setValue(index, value.ToString());
    }

    /// <summary>
    /// Adds a label row with a trailing colon; it reads shadedRow without flipping it, so a
    /// matching createValue call must follow to keep both columns in step.
    /// </summary>
    public void createKey(string value) {
        GameObject go = Instantiate(example);
        go.name = "stat";
        go.transform.GetChild(0).GetComponent<Text>().text = value + ":";
        go.transform.SetParent(transform.GetChild(0));
        // SetParent keeps the clone's world scale by default, so its local scale is reset to one
        // afterwards.
        go.transform.localScale = Vector3.one;
        if (shadedRow)
        {
            go.GetComponent<Image>().color = shadedRowColor;
        }
        go.SetActive(true);
    }

    public void createValue(string value) {
        GameObject go = Instantiate(example);
        go.name = "value";
        go.transform.GetChild(0).GetComponent<Text>().text = value;
        // Values are right-aligned, while labels keep the template's alignment.
        go.transform.GetChild(0).GetComponent<Text>().alignment = TextAnchor.UpperRight;
        go.transform.SetParent(transform.GetChild(1));
        go.transform.localScale = Vector3.one;
        if (shadedRow)
        {
            go.GetComponent<Image>().color = shadedRowColor;
        }
        shadedRow = !shadedRow;
        go.SetActive(true);
    }
    public void createValue(int value)
    {
        createValue(value.ToString());
    }
}
