/*
 * Runs one jackpot round. startDraw weights each bot by its rounded percent share of the pool
 * value, fills a strip of 35 cloned avatars by weighted random pick, records the bot in slot 31 as
 * the winner and scrolls the strip with LeanTween. Ten seconds later end clears the strip, builds
 * the winner message and updates the win and lose streaks on the JackpotManager. If the player's
 * deputy wins, end also moves every pooled skin into the inventory and saves it. getChanceForBot
 * depends on the poolValue set by startDraw.
 */
using UnityEngine;
using System.Collections.Generic;
using PoqXert.MessageBox;
using UnityEngine.UI;

public class JackpotDraw : MonoBehaviour 
{
	public GameObject example;
	private float poolValue;
	private JackpotBot winner;
	public JackpotManager jackpot;
	private System.Random random = new System.Random();

	private List<JackpotBot> poolBots = new List<JackpotBot>();
	private Inventory eq;

	private void Start()
	{
		eq = Inventory.getInstance();
	}

	/// <summary>
	/// Linear search returning the first bot with a matching id, or null if none matches.
	/// </summary>
	public JackpotBot getBotByID(List<JackpotBot> list, string id)
	{
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].getID() == id)
				return list[i];
		}
		return null;
	}

	public void startDraw(List<JackpotBot> bots)
	{
		random = new System.Random();
		this.poolBots = bots;
		poolValue = getPoolValue(bots);
		List<string> chances = new List<string>();
		// Each bot adds its id once per whole percent. Bots worth 30 and 10 in a pool of 40 get 75
		// and 25 entries, and a bot under 0.5% gets none.
		foreach(JackpotBot bot in bots)
		{
			int chance = Mathf.RoundToInt(getChanceForBot(bot));
			print("Bot " + bot.getNick() + " entered Jackpot by chance " + chance + "%");
			for(int i = 0; i < chance; i++)
				chances.Add(bot.getID());
		}
		print("ilosc szans: " + chances.Count);
		example.SetActive(true);
		for(int i = 0; i < 35; i++)
		{
			GameObject obj = Instantiate(example);
			obj.transform.SetParent(example.transform.parent);
			obj.name = "avatar_" + i;
			string botID = chances[random.Next(0, chances.Count)];
			JackpotBot bot = getBotByID(bots, botID);
			// forcing to put player avatar at the end of animation...
			if(i == 31 && jackpot.loseStreak > 5 && Random.value > 0.4f && jackpot.joined && jackpot.getPlayerBot() != null)
			{
				// Slot 31 is handed to the player's bot only when the player joined, has lost more
				// than 5 rounds in a row and Random.value exceeds 0.4.
				bot = jackpot.getPlayerBot();
			}
			obj.GetComponent<Image>().sprite = bot.avatar;
			obj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = bot.getNick();
			obj.transform.localScale = Vector3.one;
			// Whatever bot lands in slot 31, weighted or forced, becomes the winner used by end.
			if(i == 31)
			{
				winner = bot;
			}
		}
		example.SetActive(false);
		int targetX = UnityEngine.Random.Range(-1100,-1300);
		GameObject avatarStrip = transform.GetChild(0).GetChild(0).gameObject;
		RectTransform rt = avatarStrip.GetComponent<RectTransform>();
		// The strip starts far to the right and eases left over 9 seconds. end is scheduled at 10
		// seconds, after the tween has finished.
		rt.anchoredPosition = new Vector2(5250, 0);
		SoundPlayer.getInstance().playOpening();
		LeanTween.move(rt, new Vector3(targetX, 0f, 0f), 9f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.delayedCall(10, end);
	}

	private void end()
	{
		Transform targetObj = transform.GetChild(0).GetChild(0);
		// Starts at 1 so the avatar template at index 0 survives.
		for(int i = 1; i < targetObj.childCount; i++)
			Destroy(targetObj.GetChild(i).gameObject);

		string info = Translator.getInstance().getTranslation(Strings.JACKPOT_WINNER_INFO);
		info = info.Replace(".",".\n");
		info = info.Replace("%1", winner.getNick());
		// getChanceForBot still uses the poolValue from startDraw, so the message shows the same
		// chance the draw used.
		info = info.Replace("%2", getChanceForBot(winner) + "%");
		info = info.Replace("%3", CurrencyManager.getPrice(poolValue) + CurrencyManager.getSign());

		float botChance = getChanceForBot(winner);
		print("The winner had chance: " + botChance + "%");
		if(winner.playerDeputy)
		{
			jackpot.loseStreak = 0;
			jackpot.winStreak ++;
			print("Our player wins the pool!");
			int skinCount = 0;
			int goldCount = 0;
			foreach(JackpotBot bot in poolBots)
			{
				foreach(Skin skin in bot.skins)
				{
					// Skins that still belonged to a bot are marked as coming from the jackpot,
					// and gold ones are counted. Every skin then loses bot ownership and is added
					// to the inventory, which is saved once after all loops.
					if(skin.isBotOwnership())
					{
						skin.setFromJackpot(true);
						if(skin.getSkinRarity() == SkinRarity.GOLD)
							goldCount ++ ;
					}
					skin.setBotOwnership(false);
					eq.addSkin(skin, false);
					skinCount ++;
				}
			}
			eq.saveToFile();
			print("Added " + skinCount + " skins");
			MsgBox.Show (0, info, Translator.getInstance().getTranslation(Strings.JACKPOT_WINNER_YOU), click);
			StatsManager.getInstance().jackpotWinner(poolValue);
			if(botChance <= 10)
			{
				GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_1");
			}
			if(goldCount >= 12)
			{
				GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER_2");
			}
		}
		else
		{
			// The streaks change only if the player had a bot in this round.
			if(jackpot.getPlayerBot() != null)
			{
				jackpot.winStreak = 0;
				jackpot.loseStreak ++;
			}
			MsgBox.Show (0, info, string.Empty, click);
		}
		print("ws: " + jackpot.winStreak + ", ls:" + jackpot.loseStreak);
		// poolBots is the same list object passed to startDraw, so the caller's list is emptied
		// too.
		poolBots.Clear();
		TabManager.getInstance().openTab(TabManager.MENU);
		Inventory.getInstance().clearJackpotList();
	}

	public void click(int id, DialogResult btn)
	{
		MsgBox.Close();
		AdHub.getInstance().reportInterstitalPlace();
	}

	public float getPoolValue(List<JackpotBot> bots)
	{
		float value = 0f;
		foreach(JackpotBot bot in bots)
		{
			value += bot.getSkinsValue();
		}
		return value;
	}

	public float getChanceForBot(JackpotBot bot)
	{
		float percent = (bot.getSkinsValue()/poolValue) * 100;
		// Returns the share as a whole percent: a stake of 7.6 in a pool of 40 gives 19.
		return Mathf.Round(percent) * 100 / 100;
	}
}
