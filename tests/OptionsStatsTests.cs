/*
 * Tests the statistics tab and the options that persist across restarts: sound, the reminder for
 * free mystery cases, language and currency. Each test resets the game with Harness.start and
 * checks what it printed or shows. Harness.start returns the saved data, and passing it back to
 * Harness.start("editor", data) restarts with that data, which is how the tests check persistence.
 */
using PoqXert.MessageBox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsStatsTests
{
	/// <summary>
	/// Child i of the stats tab is one column of texts: column 0 holds the labels and column 1 the
	/// values, read top to bottom.
	/// </summary>
	static string[] column(int i) => SceneUi.texts(TabManager.getInstance().stats.transform.GetChild(i));

	[Fact]
	public void theStatsTabShowsTheCountsAndIsRebuiltOnEachOpening()
	{
		Harness.start();
		Engine.Run(3);
		StatsManager stats = StatsManager.getInstance();
		Case chroma = CaseManager.getInstance().getCaseByName("chroma");
		stats.addCaseOpened(chroma);
		stats.addCaseOpened(chroma);
		stats.reportDrop(new Skin("AK-47", "Cartel", SkinRarity.PINK, SkinCondition.FIELD_TESTED, true, false, "chroma", 0), chroma);
		stats.reportDrop(new Skin("★ Karambit", "Fade", SkinRarity.GOLD, SkinCondition.FIELD_TESTED, false, false, "chroma", 0), chroma);
		stats.addMoneyEarned(3.5f);
		stats.reportContract(SkinRarity.VIOLET);
		stats.jackpotEnter(1, 0.5f);
		stats.jackpotEnter(1, 0.5f);
		stats.jackpotWinner(2);
		SceneUi.add("AK-47", "Cartel", SkinRarity.PINK, 12.5f);
		SceneUi.open(TabManager.STATS);
		Assert.Equal("Cases opened:", column(0)[0]);
		// The two jackpot entries and the one win show as "1/2" at index 11. Index 9 shows the
		// 12.5€ skin added above, so it follows what the inventory holds.
		Assert.Equal(new[] { "2", "0", "0", "1", "0", "1", "1", "4.7€", "3.5€", "12.5€", "1", "1/2" }, column(1));

		// This contract is reported after the tab was built, so it only appears if reopening
		// rebuilds the rows. The length check shows the rows are replaced rather than appended: 12
		// values, not 24, and index 10 goes from 1 to 2 contracts.
		stats.reportContract(SkinRarity.PINK);
		SceneUi.open(TabManager.MENU);
		SceneUi.open(TabManager.STATS);
		Assert.Equal(12, column(1).Length);
		Assert.Equal("2", column(1)[10]);
	}

	[Fact]
	public void theSoundChoiceIsKeptAndShownByTheToggle()
	{
		string data = Harness.start();
		Assert.True(StatsManager.getInstance().soundtoggle.isOn);
		StatsManager.getInstance().soundtoggle.isOn = false;
		// Restarting with the saved data must restore both the flag and the toggle that shows it.
		Harness.start("editor", data);
		Assert.False(StatsManager.getInstance().sound);
		Assert.False(StatsManager.getInstance().soundtoggle.isOn);
	}

	[Fact]
	public void theReminderIsAskedOnceAndYesTurnsNotificationsOn()
	{
		string data = Harness.start();
		Engine.Run(3);
		StatsManager.getInstance().checkNotification();
		Assert.True(Harness.printed("MessageBox: [Notifications] Do you want a reminder when you\nr free mystery case is waiting? {Yes/No}"));
		SceneUi.answer(DialogResult.YES);
		Assert.True(StatsManager.getInstance().notificationsToggle.isOn);
		Assert.True(Harness.printed("Toast: Mystery cases waiting: 0"));

		// After a restart with the saved answer the reminder stays on and the box is not asked
		// again.
		Harness.start("editor", data);
		Assert.True(StatsManager.getInstance().notificationsToggle.isOn);
		StatsManager.getInstance().checkNotification();
		Assert.False(Harness.printed("MessageBox:"));

		Harness.start();
		StatsManager.getInstance().checkNotification();
		SceneUi.answer(DialogResult.NO);
		Assert.False(StatsManager.getInstance().getNotifications());
		// Output is cleared so that the box printed before this point does not satisfy the next
		// check.
		Harness.output.Clear();
		StatsManager.getInstance().checkNotification();
		Assert.False(Harness.printed("MessageBox:"));
		// Turning the toggle on by hand overrides an earlier No.
		StatsManager.getInstance().notificationsToggle.isOn = true;
		Assert.True(StatsManager.getInstance().getNotifications());
	}

	[Fact]
	public void languageAndCurrencyChangeTheTextsAndPricesAndAreKept()
	{
		string data = Harness.start();
		Engine.Run(3);
		Skin s = SceneUi.add("AK-47", "Cartel", SkinRarity.PINK, 10);
		SceneUi.open(TabManager.OPTIONS);
		// Option 1 in the language list and option 3 in the currency list produce the Polish texts
		// and the zł sign checked below.
		SceneUi.choose(GameObject.Find("language").transform, 1);
		SceneUi.choose(GameObject.Find("currency").transform, 3);
		CreditsWindow credits = GameObject.Find("credits").GetComponent<CreditsWindow>();
		credits.show(true);
		Assert.Equal("Grafik: M. K.\nPomoc: J. W.\nTłumacze: the community", SceneUi.texts(credits.transform)[1]);
		AppManager app = GameObject.Find("GameManager").GetComponent<AppManager>();
		app.donate();
		app.gotoFacebook();
		Assert.True(Harness.printed("OpenURL: https://steamcommunity.com/tradeoffer/new/"));
		Assert.True(Harness.printed("OpenURL: https://www.facebook.com/examplestudio"));

		SceneUi.open(TabManager.STATS);
		Assert.Equal("Otwarte skrzynki:", column(0)[0]);
		// The stats value has no space before the sign, while the inspect window below has one. A
		// price of 10 shows as 43 in both.
		Assert.Equal("43zł", column(1)[9]);
		SceneUi.open(TabManager.INVENTORY);
		Assert.Equal("43 zł", SceneUi.texts(SceneUi.inspect(s).window.transform.GetChild(2))[9]);

		// The restart keeps both choices: the inventory counter is in Polish and the currency sign
		// is still zł.
		Harness.start("editor", data);
		Assert.Equal("1/350 skinów", Inventory.getInstance().skinCounter.text);
		Assert.Equal("zł", CurrencyManager.getSign());
	}
}
