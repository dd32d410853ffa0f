using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelFileTests
{
	static readonly string[] lines = { "GAP: 3", "STATIC WALL: 2", "LANE COUNT: 4", "LENGTH: 300", "DOUBLE OBSTACLE RATE: 0.25", "MOVING WALL: 1500", "NO JUMP: 7", "KEY: -1" };

	static LevelManager NewLevelManager()
	{
		return new GameObject("levelManager").AddComponent<LevelManager>();
	}

	[Fact]
	public void IntegersAreReadByTheirName()
	{
		LevelManager levelManager = NewLevelManager();
		Assert.Equal(3, levelManager.GetParamInt("GAP", lines));
		Assert.Equal(4, levelManager.GetParamInt("LANE COUNT", lines));
		Assert.Equal(-1, levelManager.GetParamInt("KEY", lines));
		Assert.Equal(-999, levelManager.GetParamInt("LANE CHANGER", lines));
	}

	[Fact]
	public void DecimalsStayUnder999()
	{
		LevelManager levelManager = NewLevelManager();
		Assert.Equal(0.25f, levelManager.GetParamFloat("DOUBLE OBSTACLE RATE", lines));
		Assert.Equal(300f, levelManager.GetParamFloat("LENGTH", lines));
		Assert.Equal(-999f, levelManager.GetParamFloat("MOVING WALL", lines));
		Assert.Equal(-999f, levelManager.GetParamFloat("LANE CHANGER", lines));
		Assert.Equal(7f, levelManager.GetParamFloat("NO JUMP", lines));
		Assert.Equal(-1f, levelManager.GetParamFloat("KEY", lines));
	}

	[Fact]
	public void NumbersReadTheSameInEveryCulture()
	{
		LevelManager levelManager = NewLevelManager();
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Assert.Equal(0.25f, levelManager.GetParamFloat("DOUBLE OBSTACLE RATE", lines));
			CultureInfo.CurrentCulture = new CultureInfo("ar-EG");
			Assert.Equal(-1, levelManager.GetParamInt("KEY", lines));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
