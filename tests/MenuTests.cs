using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void FirstLaunchSavesStartingValues()
	{
		Assert.Equal("100", Text("coin_text"));
		Assert.Equal(100, PlayerPrefs.GetInt("Total_Coins"));
	}
}
