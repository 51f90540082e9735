/*
 * Collects up to ten inventory skin buttons into a trade-up contract and turns them into one skin
 * of the next rarity. addSkin adds or removes a button, rejects skins whose rarity, StatTrak or
 * souvenir flag differs from the first one, and narrows the inventory filter to match; updateInfo
 * refreshes the counter panel after each change. createContract needs exactly ten skins: it builds
 * the new skin from a random one of them, then removeAll deletes all ten from the inventory and
 * the result is shown. Enabling the object clears the selection and the filters.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PoqXert.MessageBox;

public class TradeupManager : MonoBehaviour {

    /// <summary>
    /// Current selection; its first entry sets the rarity and type that every later skin must
    /// share.
    /// </summary>
    List<SkinButton> skins = new List<SkinButton>();

    private SoundPlayer player;
    private Inventory inv;
    private Translator translator;

    public static TradeupManager getInstance() {
        // Searches for the object named contracts on every call.
        return GameObject.Find("contracts").GetComponent<TradeupManager>();
    }
    // Use this for initialization
    void Start () {
        inv = Inventory.getInstance();
        player = SoundPlayer.getInstance();
        translator = Translator.getInstance();
    }

    void OnEnable() {
        clearAll();
    }
    public void addSkin(SkinButton button) {
        // Choosing an already selected skin removes it, so the same call both adds and removes.
        if (skins.Contains(button))
        {
            button.setToTradeup(false);
            button.setContractRibbon(false);
            skins.Remove(button);
            updateInfo();
        }
        else
        {
            if (skins.Count > 0)
            {
                if (skins[0].getSkin().getSkinRarity() != button.getSkin().getSkinRarity())
                {
                    MsgBox.Show(0, "You can create contract only from skins with the same rarity.", "Wrong rarity", click, false);
                    return;

                }
                if (skins[0].getSkin().isStatTrak() != button.getSkin().isStatTrak())
                {
                    if (skins[0].getSkin().isStatTrak())
                    {
                        MsgBox.Show(0, "You cant add non-stattrak skin to stattrak contract", "Wrong type", click, false);
                    }
                    else
                    {
                        MsgBox.Show(0, "You cant add stattrak skin to non-stattrak contract", "Wrong type", click, false);
                    }
                    return;

                }
                if (skins[0].getSkin().isSouvenir() != button.getSkin().isSouvenir())
                {
                    if (skins[0].getSkin().isSouvenir())
                    {
                        MsgBox.Show(0, "You cant add non-souvenir skin to souvenir contract", "Wrong type", click, false);
                    }
                    else
                    {
                        MsgBox.Show(0, "You cant add souvenir skin to non-souvenir contract", "Wrong type", click, false);
                    }
                    return;

                }
            }


            // Ten is the contract size; an eleventh skin is refused with a message.
            if (skins.Count < 10)
            {
                button.setToTradeup(true);
                // The quality filter is compared with the lowercase rarity name, but is set from
                // the rarity name with underscores replaced by spaces.
                if (ItemsFilter.getInstance().getQualityFilter() != button.getSkin().getSkinRarity().ToString().ToLower())
                {
                    ItemsFilter.getInstance().addFilter(Filter.QUALITY, button.getSkin().getSkinRarity().ToString().Replace("_", " "));
                }
                // StatTrak is checked before souvenir, so a skin flagged as both gets the stattrak
                // type filter.
                if (button.getSkin().isStatTrak())
                {
                    ItemsFilter.getInstance().addFilter(Filter.TYPE, "stattrak");
                }
                else if (button.getSkin().isSouvenir())
                {
                    ItemsFilter.getInstance().addFilter(Filter.TYPE, "souvenir");

                } else
                {
                    ItemsFilter.getInstance().addFilter(Filter.TYPE, "nost");
                }
                skins.Add(button);
                button.setContractRibbon(true);
                updateInfo();

                player.playContract(1);
            } else
            {
                MsgBox.Show(0, translator.getTranslation(Strings.CONTRACT_FULL_INFO), translator.getTranslation(Strings.CONTRACT_FULL), click, false);

            }
        }

    }
    public void clearAll() {
        clearAll(true);
    }
    /// <summary>
    /// Entries that are null, such as buttons destroyed while listed, are skipped when resetting
    /// flags; the list is emptied either way.
    /// </summary>
    public void clearAll(bool clearFilters)
    {
        foreach (SkinButton sb in skins)
        {
            if (sb != null)
            {
                sb.setToTradeup(false);
                sb.setContractRibbon(false);
            }
        }
        skins.Clear();
        if (clearFilters) {
            ItemsFilter.getInstance().clearFilters();

        }
        updateInfo();
    }

    /// <summary>
    /// Drops a button from the list without resetting its ribbon or its trade-up flag.
    /// </summary>
    public void removeSkin(SkinButton button)
    {
        if (skins.Contains(button))
        {
            skins.Remove(button);
            updateInfo();
        }
    }

    /// <summary>
    /// Each skin is removed from the inventory with false passed and its button destroyed, and the
    /// inventory is saved once after the loop.
    /// </summary>
    public void removeAll() {
        foreach (SkinButton sb in skins)
        {

            inv.removeSkin(sb.getSkin(), false);
            Destroy(sb.gameObject);
        }
        inv.saveToFile();
        skins.Clear();
        ItemsFilter.getInstance().clearFilters();
        updateInfo();
    }

    /// <summary>
    /// Expects child 0 to be the panel, its child 0 the text, and that text's child 1 an indicator
    /// shown only at ten skins; three skins read as the translated Contract: 3/10 items.
    /// </summary>
    public void updateInfo() {
        GameObject panel = transform.GetChild(0).gameObject;
        GameObject text = transform.GetChild(0).GetChild(0).gameObject;
        
        if (skins.Count > 0)
        {
            panel.SetActive(true);
            text.GetComponent<Text>().text = translator.getTranslation(Strings.CONTRACT) + ": " + skins.Count + "/10 " + translator.getTranslation(Strings.ITEMS);
        } else
        {
            panel.SetActive(false);
        }
        if (skins.Count == 10)
        {
            text.transform.GetChild(1).gameObject.SetActive(true);
        } else
        {
            text.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void createContract() {
        if (skins.Count == 10) {
            // Random.Range with ints excludes the upper bound, so i runs from 0 to 9 and each of
            // the ten skins is equally likely to be the model.
            int i = Random.Range(0, 10);
            Skin s = skins[i].getSkin();
     
            // Adds one to the enum value, so the new rarity is the member whose value follows the
            // model's.
            SkinRarity newRarity = s.getSkinRarity() + 1;
            print("Creating " + newRarity + " contract. Model is " + s.toInfoString());

            // The new skin comes from the model's own case; if that case has no skin of the next
            // rarity, the contract stops before anything is removed.
            Case c = CaseManager.getInstance().getCaseByName(s.getCaseName());
            c.createList();
            Skin found = c.getSkinByRarity(newRarity);
            if (found == null) {
                MsgBox.Show(0, translator.getTranslation(Strings.NO_HIGHER_TIER), translator.getTranslation(Strings.ERROR), click, false);
                return;
            }
            // Copies the found skin, draws its condition from the model's, and carries over the
            // model's StatTrak and souvenir flags.
            Skin newSkin = new Skin(found);
            newSkin.setCondition(getNewCondition(s.getCondition()));
            newSkin.setStatTrak(s.isStatTrak());
            newSkin.setSouvenir(s.isSouvenir());
            print("new contracted skin: " + newSkin.toInfoString());
         
            // Runs only after the model has been read, because it destroys the buttons and empties
            // the list.
            removeAll();
            CaseManager.getInstance().showResult(newSkin, null);
            player.playContract(3);
            AchievementsManager.getInstance().reportContract(newRarity, s.isStatTrak());
            StatsManager.getInstance().reportContract(newRarity);

        } else
        {
            // With fewer than ten skins, the selection and filters are reset before the error is
            // shown.
            clearAll();
            
            MsgBox.Show(0, "There aren't 10 items for tradeup.", "Error", click, false);
        }
    }

    /// <summary>
    /// Shared callback for this class's message boxes; it only closes the box.
    /// </summary>
    public void click(int id, DialogResult btn) {
        MsgBox.Close();
    }

    /// <summary>
    /// Picks evenly from a list in which repeated entries add weight: battle scarred gives battle
    /// scarred 2/4, well worn 1/4 and field tested 1/4; field tested gives field tested 2/3 and
    /// minimal wear 1/3; factory new splits evenly with minimal wear; any other condition gives
    /// field tested.
    /// </summary>
    SkinCondition getNewCondition(SkinCondition c) {
        List<SkinCondition> list = new List<SkinCondition>();
        if (c == SkinCondition.BATTLE_SCARRED)
        {
            list.Add(SkinCondition.BATTLE_SCARRED);
            list.Add(SkinCondition.BATTLE_SCARRED);
            list.Add(SkinCondition.WELL_WORN);
            list.Add(SkinCondition.FIELD_TESTED);
        }
        else if (c == SkinCondition.WELL_WORN)
        {
            list.Add(SkinCondition.BATTLE_SCARRED);

            list.Add(SkinCondition.WELL_WORN);
            list.Add(SkinCondition.WELL_WORN);
            list.Add(SkinCondition.FIELD_TESTED);
        }
        else if (c == SkinCondition.FIELD_TESTED)
        {
            list.Add(SkinCondition.FIELD_TESTED);
            list.Add(SkinCondition.FIELD_TESTED);
            list.Add(SkinCondition.MINIMAL_WEAR);
        }
        else if (c == SkinCondition.MINIMAL_WEAR)
        {
            list.Add(SkinCondition.FIELD_TESTED);
            list.Add(SkinCondition.MINIMAL_WEAR);
            list.Add(SkinCondition.MINIMAL_WEAR);
            list.Add(SkinCondition.FACTORY_NEW);
        }
        else if (c == SkinCondition.FACTORY_NEW)
        {
            list.Add(SkinCondition.MINIMAL_WEAR);
            list.Add(SkinCondition.FACTORY_NEW);
        }
        else
        {
            list.Add(SkinCondition.FIELD_TESTED);
        }
        int r = UnityEngine.Random.Range(0, list.Count);
        return list[r];
    }
}
