/*
 * Follows the mystery case on Android from zero owned cases through showVideo, a redeem of 10 and
 * one opening. It checks the owned-count text, the more-cases panel, and that the opening is
 * counted for case 0 and yields neither StatTrak nor Souvenir.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// The mystery case: owned cases, opening one, and the ways to get more.
public class MysteryTests
{
	[Fact]
	public void mysteryCasesAreCountedUsedAndEarned()
	{
		OpeningTests.start("Android");
		CaseManager.getInstance().setupOpening(0);
		MysteryOpeningPrepare mystery = MysteryOpeningPrepare.getInstance();
		Text owned = mystery.transform.GetChild(1).GetComponent<Text>();
		GameObject more = mystery.transform.GetChild(3).gameObject;
		Button open = mystery.transform.GetChild(2).GetComponent<Button>();
		Assert.Equal("Mystery cases waiting: 0", owned.text);
		// With none owned, the open button shows the panel for getting more.
		open.onClick.Invoke();
		Assert.True(more.activeSelf);
		Assert.True(TabManager.getInstance().mystery_opening_prepare.activeSelf);

		mystery.showVideo();
		Engine.Frame();
		Assert.Equal("Mystery cases waiting: 1", owned.text);
		Assert.False(more.activeSelf);
		mystery.casesReedem(10);
		Assert.Equal("Mystery cases waiting: 11", owned.text);

		// Opening uses one case and counts it for case 0, and the 10.1 s run lets the roll finish.
		open.onClick.Invoke();
		Assert.Equal("Mystery cases waiting: 10", owned.text);
		Assert.True(TabManager.getInstance().opening.activeSelf);
		Assert.Equal(1, StatsManager.getInstance().getCaseOpened(CaseManager.getInstance().cases[0]));
		Engine.Run(10.1f);
		string title = OpeningTests.text(OpeningTests.find("OpeningResult").GetChild(0), 0);
		Assert.DoesNotContain("StatTrak", title);
		Assert.DoesNotContain("Souvenir", title);
	}
}
