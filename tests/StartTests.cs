using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void theLoadingScreenGivesWayToTheMenuWithTheCases()
	{
		Harness.web();
		Harness.start("Android");
		TabManager tabs = TabManager.getInstance();
		Assert.True(tabs.loadingScreen.activeSelf);
		Engine.Run(3);
		Assert.False(tabs.loadingScreen.activeSelf);
		Assert.True(tabs.menu.activeSelf);
		Transform grid = GameObject.Find("cases").transform;
		Assert.Equal(25, grid.childCount);
		Assert.Equal("case_Chroma Case", grid.GetChild(6).name);
		Assert.True(Harness.printed("MessageBox: [New version 1.1 available]"));
	}
}
