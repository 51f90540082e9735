/*
 * Builds computer-controlled jackpot entrants. Each bot gets a nick drawn from the lines of
 * nicksAsset, an avatar number not yet reserved, and a set of skins. The skins are chosen against
 * the player's bet, the pool value and the player's pending deposit. generateBot sets the item
 * cap, then generateEQ fills the bot. processingBot and processingSkin are shared with the
 * price-check callbacks, so those callbacks act on whichever bot generateBot(int) created last.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BotCreator : MonoBehaviour
{
    public TextAsset nicksAsset;
    string[] nicks;
    public GameObject playerPanel;

    private JackpotManager jackpot;
    public int avatars;
    public bool bigBotEnter;
    /// <summary>
    /// Guards OnEnable so the nick list and the component lookups are built on the first enable
    /// only, not again when the object is re-enabled.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Avatar numbers already handed out; getAvatar never returns one of these until
    /// resetReservedAvatars clears the list.
    /// </summary>
    private List<int> usedAvatars = new List<int>();

    private Skin processingSkin;
    private JackpotBot processingBot;
    private JackpotItemsQuery jackpotItems;

    void OnEnable()
    {
        print("INITIALIZING BOTCREATOR");
        if (!initialized)
        {
            // Each line of the asset becomes one nick; the split is on '\n' alone.
            nicks = nicksAsset.text.Split('\n');
            jackpot = GetComponent<JackpotManager>();
            jackpotItems = JackpotItemsQuery.Instance;
        }

        initialized = true;
    }

    public JackpotBot generateBot()
    {
        // Cap of 3 items while the player has not joined and the pot holds exactly 16 skins,
        // otherwise 4; e.g. a joined player with 16 skins in the pot still gives 4.
        if (!jackpot.joined && jackpot.getSkinsCount() == 16)
        {
            return generateBot(3);
        }
        else
        {
            return generateBot(4);
        }
    }

    public JackpotBot generateBot(int maxItems)
    {
        JackpotBot bot = new JackpotBot();
        processingBot = bot;

        // Random.Range with int bounds excludes the upper bound, so every index from 0 to
        // nicks.Length - 1 can be drawn. A taken nick gets one fresh draw, which is used without a
        // second availability check.
        string nick = nicks[UnityEngine.Random.Range(0, nicks.Length)];
        if (!jackpot.isNickAvailable(nick))
        {
            nick = nicks[UnityEngine.Random.Range(0, nicks.Length)];
            print("This nick is already in usage. Choosing the new one.");
        }

        bot.setNick(nick);
        bot.avatar = getAvatar();

        generateEQ(bot, maxItems);

        print("Created bot " + nick);

        return bot;
    }

    public Sprite getAvatar()
    {
        // Avatar numbers run from 1 to avatars inclusive and name resources avatar1, avatar2 and
        // so on under BotAssets/avatars; draws repeat until a number not in usedAvatars comes up.
        int rnd = UnityEngine.Random.Range(1, avatars + 1);
        while (usedAvatars.Contains(rnd))
        {
            rnd = UnityEngine.Random.Range(1, avatars + 1);
        }

        usedAvatars.Add(rnd);

        return Resources.Load<Sprite>("BotAssets/avatars/avatar" + rnd);
    }

    public void resetReservedAvatars()
    {
        usedAvatars.Clear();
    }

    /// <summary>
    /// Fills bot with up to maxItems skins. Each iteration picks one skin by the first matching
    /// rule and stops early once the bot's value would pass JackpotManager.maximumBet. A maxItems
    /// of 1 or less skips the loop and leaves only the low-value top-up at the end.
    /// </summary>
    public void generateEQ(JackpotBot bot, int maxItems)
    {
        // Value of the skins the player has queued for deposit; over 3000 it is a second trigger
        // for expensive picks below.
        float v = Inventory.getInstance().getJackpotDepositValue();

        if (maxItems > 1)
        {
            for (int i = 0; i < maxItems; i++)
            {
                Skin skin = null;

                print("player bet to " + jackpot.getPlayerBet() + " a wartosc bota: "+bot.getSkinsValue());

                if (bot.getSkinsValue() > JackpotManager.maximumBet)
                {
                    print("Koniec skinow");
                    break;
                }

                // High-stakes branch, taken while the player is above 5000 and the bot is still
                // under 5000. The single Dragon Lore per round is tried first with about a 90%
                // chance (Random.value*100 > 10); otherwise it is a 50/50 between a regular
                // jackpot skin and an expensive one.
                if (jackpot.getPlayerBet() > 5000 && bot.getSkinsValue() < 5000)
                {
                    if (!jackpot.dragonloreAdded && UnityEngine.Random.value*100 > 10)
                    {
                        skin = RareSkins.getDragonLore();
                        jackpot.dragonloreAdded = true;
                    }
                    else if (UnityEngine.Random.value * 100 > 50)
                    {
                        skin = jackpotItems.getJackpotSkin();
                    }
                    else
                    {
                        skin = RareSkins.getRandomExpensiveSkin();
                    }
                }
                else if ((jackpot.poolValue + bot.getSkinsValue()) * 0.5f < jackpot.getPlayerBet() && jackpot.getBotsCount() > 2 && jackpot.getPlayerBet()>200)
                {
                    // Reached when half of the pool plus the bot value is below the player's bet,
                    // with more than two bots and a bet over 200; e.g. pool 1000, bot 200 and bet
                    // 700 give (1000+200)*0.5 = 600 < 700, so a rare skin is added.
                    print("Player has over 50% chance for winning. Adding rare skin");
                    skin = RareSkins.getRandomExpensiveSkin();
                }
                else if (jackpot.getPlayerBet() > 700 || v > 3000)
                {
                    // Range(0, 2) yields 0 or 1, an even split between expensive and regular
                    // skins.
                    int rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        skin = RareSkins.getRandomExpensiveSkin();
                    }
                    else
                    {
                        skin = jackpotItems.getJackpotSkin();
                    }
                }
                else
                {
                    skin = jackpotItems.getJackpotSkin();
                }

                // Fallback when a source returns null, so the price and ownership calls below have
                // an object to work on.
                if (skin == null)
                {
                    skin = new Skin("AWP", "Redline", SkinRarity.PINK, SkinCondition.MINIMAL_WEAR,
                        false, false, "winterOffensive", 11.7f);
                }

                // Checked with the candidate's price before it is added, so this test keeps the
                // candidate from taking the bot past maximumBet.
                if (bot.getSkinsValue() + skin.getPrice() > JackpotManager.maximumBet)
                {
                    print("Limit jackpota przekroczony.");
                    break;
                }

                // When a five-item bot already holds four skins worth, together with the
                // candidate, under 10, the candidate is swapped for a reserve skin.
                if (maxItems == 5 && bot.skins.Count == 4 && bot.getSkinsValue() + skin.getPrice() < 10)
                {
                    skin = jackpotItems.getReserveSkin();
                }

                // Flagged before copying, so the copy made by the Skin copy constructor carries
                // the jackpot flag while getting its own drop date and timestamp.
                skin.setBotOwnership(true);
                bot.addSkin(new Skin(skin));
            }
        }

        // Top-up after the loop: a bot worth under 10 with fewer than five skins gets one reserve
        // skin, added directly rather than as a copy.
        if (bot.getSkinsValue() < 10 && bot.skins.Count < 5)
        {
            Skin s = jackpotItems.getReserveSkin();
            if (s != null)
            {
                s.setBotOwnership(true);
                bot.addSkin(s);
            }
        }
    }

    /// <summary>
    /// Starts a price lookup for skin through WebQuery. The answer reaches responseHandler and then
    /// priceResponseHandler, which adds the skin to processingBot only if its price came back above
    /// zero.
    /// </summary>
    public void checkPrice(JackpotBot bot, Skin skin)
    {
        processingSkin = skin;
        WebQuery.getInstance().sendQuery(skin.getQueryURL(), responseHandler, errorHandler, false);
    }

    public void responseHandler(string info)
    {
        // Both shared fields must be set; processingBot is assigned only in generateBot(int).
        if(processingSkin!=null && processingBot!=null)
            PriceCheck.getInstance().analyseAnswer(info, processingSkin, priceResponseHandler, null, false);
    }

    public void priceResponseHandler(float price)
    {
        if (processingSkin != null && processingBot != null && processingSkin.getPrice() > 0)
        {
            processingBot.skins.Add(processingSkin);
        }
    }

    public void errorHandler(string info)
    {

    }

    public static SkinCondition getRandomCondition()
    {
        //co daje 20 fn 4 bs 16 ww 20 mw 40 ft
        float chance = UnityEngine.Random.value * 100;
        // Each bound is exclusive; e.g. chance 37.5 is past 24 but under 40, which gives
        // WELL_WORN.
        if (chance < 20)
        {
            return SkinCondition.FACTORY_NEW;
        }
        else if (chance < 24)
        {
            return SkinCondition.BATTLE_SCARRED;
        }
        else if (chance < 40)
        {
            return SkinCondition.WELL_WORN;
        }
        else if (chance < 60)
        {
            return SkinCondition.MINIMAL_WEAR;
        }
        else
        {
            return SkinCondition.FIELD_TESTED;
        }
    }
}
