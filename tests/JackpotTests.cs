using System.Collections.Generic;
using PoqXert.MessageBox;
using UnityEngine;
using Xunit;

public class JackpotTests
{
	/// <summary>
	/// Every skin is the same Pink AK-47 at the given price, so a bot's stake is skins × price, for
	/// example 20 × 7000 = 140000 €.
	/// </summary>
	static JackpotBot bot(string nick, int skins, float price)
	{
		JackpotBot b = new JackpotBot();
		b.setNick(nick);
		for(int i = 0; i < skins; i++)
			b.addSkin(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.FIELD_TESTED, false, false, "phoenix", price));
		return b;
	}

	/// The jackpot tab opened once the jackpot server has answered; the lobby under it.
	static JackpotManager lobby()
	{
		Harness.start();
		Engine.Run(3);
		TabManager.getInstance().openJackpotTab();
		Engine.Frame();
		return TabManager.getInstance().jackpot.GetComponent<JackpotManager>();
	}

	[Fact]
	public void theTabOpensWithServedOrLocalSkinsElseStaysClosedOrAtTheDailyLimit()
	{
		string data = Harness.start();
		TabManager tabs = TabManager.getInstance();
		tabs.openJackpotTab(); // the server has not answered yet
		Assert.True(Harness.printed("Toast: The jackpot is closed right now."));
		Assert.False(tabs.jackpot.activeSelf);
		Engine.Run(3);
		tabs.openJackpotTab();
		Assert.True(tabs.jackpot.activeSelf);
		Assert.False(Harness.printed("CREATING LOCAL LIST"));

		PlayerPrefs.SetInt("todayJackpots", JackpotManager.jackpotDailyLimit);
		PlayerPrefs.Save();
		Harness.start("editor", data); // the same day: the count is read back
		Engine.Run(3);
		tabs = TabManager.getInstance();
		tabs.openJackpotTab();
		Assert.True(Harness.printed("Toast: You have reached today's jackpot limit."));
		Assert.False(tabs.jackpot.activeSelf);
		PlayerPrefs.SetString("today", "1-Jan-2000");
		PlayerPrefs.Save();
		Harness.start("editor", data); // another day: the count starts again
		Engine.Run(3);
		TabManager.getInstance().openJackpotTab();
		Assert.True(TabManager.getInstance().jackpot.activeSelf);

		Harness.start();
		tabs = TabManager.getInstance();
		try
		{
			// With reachability set to NotReachable the download fails. The finally block restores
			// it so later tests see a network.
			Application.internetReachability = NetworkReachability.NotReachable;
			Engine.Run(1); // the download fails
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		tabs.openJackpotTab();
		Assert.True(Harness.printed("JACKPOT ERROR DETECTED - CREATING LOCAL LIST"));
		Assert.True(tabs.jackpot.activeSelf);
	}

	[Fact]
	public void botsJoinTheLobbyUntil18SkinsThenItFillsUpAndDraws()
	{
		JackpotManager jackpot = lobby();
		int joined = jackpot.bots.Count;
		Engine.Run(13.5f);
		// About 13.5 s brings one more bot, and the player panel holds one child per bot plus one.
		Assert.Equal(joined + 1, jackpot.bots.Count);
		Assert.Equal(jackpot.bots.Count + 1, jackpot.playerPanel.transform.childCount);

		jackpot.bots.Clear();
		jackpot.addBot(bot("Eighteen", 18, 2));
		Engine.Run(13.5f);
		Assert.True(Harness.printed("Jackpot: ending phase"));
		Engine.Run(6);
		// A single bot with 18 skins starts the ending phase. Six seconds later the pool holds 25
		// skins, so joining is refused as full.
		Assert.Equal(25, jackpot.getSkinsCount());
		jackpot.joinToPool();
		Assert.True(Harness.printed("Toast: The pool is full."));
		Assert.False(jackpot.joined);

		Engine.Run(14);
		Assert.True(TabManager.getInstance().jackpotDraw.activeSelf);
		Transform strip = GameObject.Find("roller").transform.GetChild(0).GetChild(0);
		Assert.Equal(36, strip.childCount); // the template and 35 avatars
		// Child 32, the 31st avatar after the template, is read before the roll and must match the
		// winner announced 10 s later.
		string winner = strip.GetChild(32).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text;
		Engine.Run(10);
		Assert.True(Harness.printed("MessageBox: [] " + winner + " won the jackpot."));
		Assert.Equal(0, jackpot.winStreak + jackpot.loseStreak); // the player did not take part
		Assert.False(Harness.printed("Exception"));
	}

	[Fact]
	public void theDepositLeavesTheInventoryAndIsLostToARicherBot()
	{
		JackpotManager jackpot = lobby();
		Inventory eq = Inventory.getInstance();
		Skin cheap = new Skin("AWP", "Worm God", SkinRarity.VIOLET, SkinCondition.MINIMAL_WEAR, false, false, "falchion", 9);
		Skin second = new Skin("P90", "Asiimov", SkinRarity.RED, SkinCondition.MINIMAL_WEAR, false, false, "breakout", 5);
		eq.addSkin(cheap);
		eq.addSkin(second);
		jackpot.bots.Clear();
		jackpot.addBot(bot("Rich", 20, 7000)); // everyone else stays under 0.5%: no entries
		// A streak of 2 lets the loss be seen resetting it to 0.
		jackpot.winStreak = 2;

		eq.addToJackpotList(cheap);
		jackpot.joinToPool();
		// Cheap's 9 € is under the 10 € minimum. Adding the 5 € skin brings the deposit to 14 €
		// and the next join succeeds.
		Assert.True(Harness.printed("Toast: Your deposit is too cheap. Minimum: 10€"));
		Assert.False(jackpot.joined);
		Engine.Run(13.5f); // the player joins while the ending phase waits
		Assert.True(Harness.printed("Jackpot: ending phase"));

		eq.addToJackpotList(second);
		jackpot.joinToPool();
		Assert.True(jackpot.joined);
		// One join counts one jackpot in the static counter and in both PlayerPrefs keys.
		Assert.Equal(1, JackpotManager.todayJackpots);
		Assert.Equal(1, PlayerPrefs.GetInt("todayJackpots"));
		Assert.Equal(1, PlayerPrefs.GetInt("jackpotsPlayed"));

		Engine.Run(25);
		Assert.True(TabManager.getInstance().jackpotDraw.activeSelf);
		Assert.True(jackpot.getSkinsCount() >= 25);
		Assert.Single(Harness.output, "Toast: The draw is starting!");
		// The stake leaves the inventory when the draw starts and is not returned on a loss.
		Assert.Empty(eq.getSkins());
		Engine.Run(10.5f);
		Assert.True(Harness.printed("MessageBox: [] Rich won the jackpot."));
		Assert.Empty(eq.getSkins());
		Assert.Equal(0, jackpot.winStreak);
		Assert.Equal(1, jackpot.loseStreak);
		Assert.Equal(0, PlayerPrefs.GetInt("jackpotsWon"));
	}

	[Fact]
	public void aWinPutsEveryStakedSkinIntoTheInventory()
	{
		Harness.start();
		Engine.Run(3);
		TabManager.getInstance().openTab(TabManager.JACKPOT_DRAW);
		JackpotDraw draw = GameObject.Find("roller").GetComponent<JackpotDraw>();
		JackpotBot me = bot("Player", 1, 1000);
		me.playerDeputy = true;
		JackpotBot other = bot("Tiny", 1, 1);
		other.skins[0].setBotOwnership(true);
		// me stands in for the player with 1000 € against a 1 € bot-owned skin. The lose streak of
		// 3 lets the win be seen resetting it.
		draw.jackpot.loseStreak = 3;

		draw.startDraw(new List<JackpotBot> { me, other });
		Engine.Run(10.5f);
		// 1000 € of a 1001 € pool is shown as a 100% chance.
		Assert.True(Harness.printed("MessageBox: [You won!] Player won the jackpot.\n Winning chance: 100%.\n Pool value: 1001€"));
		List<Skin> skins = Inventory.getInstance().getSkins();
		// Both stakes land in the inventory in draw order. Only the one won from the bot is marked
		// as from the jackpot, and it loses its bot ownership.
		Assert.Equal(new[] { me.skins[0], other.skins[0] }, skins);
		Assert.False(skins[0].isFromJackpot());
		Assert.True(skins[1].isFromJackpot());
		Assert.False(skins[1].isBotOwnership());
		Assert.Equal(1, PlayerPrefs.GetInt("jackpotsWon"));
		Assert.Equal(1, draw.jackpot.winStreak);
		Assert.Equal(0, draw.jackpot.loseStreak);

		// Answering Ok closes the message box clone.
		MsgBox.answer(DialogResult.Ok);
		Engine.Frame();
		Assert.Null(GameObject.Find("MSG(Clone)"));
	}
}
