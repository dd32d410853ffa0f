using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
	static Rigidbody BallOnLaneOf(Component obstacle)
	{
		return Managers.characterManager.rigidBodies.First(ball => ball.gameObject.activeSelf && ball.transform.position.x == obstacle.transform.position.x);
	}

	// The ball on the obstacle's lane jumps once it is nearer than `reach` to the obstacle's place; the game over panel's second line.
	static string JumpNear(GameScene scene, Component obstacle, float reach)
	{
		Rigidbody ball = BallOnLaneOf(obstacle);
		Assert.True(Play.Until(() => obstacle.transform.position.z - ball.transform.position.z < reach, 5));
		scene.Press("Jump" + System.Array.IndexOf(Managers.characterManager.rigidBodies, ball));
		Assert.True(Play.Until(Play.GameOverShown, 5));
		return scene.Text("newBestText").text;
	}

	[Fact]
	public void ABallOverAGapFallsUnlessItJumps()
	{
		GameScene scene = Play.Level("GAP: 1\nLANE COUNT: 2\nLENGTH: 60");
		Assert.EndsWith("%", Play.Run(scene, false));
		Assert.True(CharacterManager.slowingDown);
		Assert.False(Managers.characterManager.rigidBodies[0].isKinematic);
		Assert.Equal("COMPLETED", Play.Run(Play.Level("GAP: 1\nLANE COUNT: 2\nLENGTH: 60"), true));
	}

	[Fact]
	public void AMovingWallRisesAsABallComes()
	{
		GameScene scene = Play.Started("MOVING WALL: 1\nLANE COUNT: 2\nLENGTH: 60");
		Wall wall = RoadManager.usingWalls.Single();
		Assert.Equal("FastDisappear", wall.anim.lastTrigger);
		Assert.True(wall.trapTriggerCollider.enabled);
		Assert.True(Play.Until(() => wall.anim.lastTrigger == "Appear", 5));
		Assert.InRange(wall.transform.position.z - BallOnLaneOf(wall).transform.position.z, 1, 8);
		Assert.True(Play.Until(Play.GameOverShown, 5));
		Assert.EndsWith("%", scene.Text("newBestText").text);
	}

	[Fact]
	public void TakenKeysOpenTheKeyWallAndAClosedOneKills()
	{
		GameScene scene = Play.Started("KEY: 1\nLANE COUNT: 2\nLENGTH: 60");
		Key key = RoadManager.usingKeys.Single();
		Assert.True(Play.Until(Play.GameOverShown, 20));
		Assert.Equal("COMPLETED", scene.Text("newBestText").text);
		Assert.False(key.key00.isActive);
		Assert.False(key.wallCollider.gameObject.activeSelf);

		scene = Play.Started("KEY: 1\nLANE COUNT: 2\nLENGTH: 60");
		key = RoadManager.usingKeys.Single();
		Assert.EndsWith("%", JumpNear(scene, key.key00, 2));
		Assert.True(key.key00.isActive);
	}

	[Fact]
	public void ANoJumpZoneKillsABallThatJumpsInIt()
	{
		Assert.Equal("COMPLETED", Play.Run(Play.Level("NO JUMP: 1\nLANE COUNT: 2\nLENGTH: 60"), false));

		GameScene scene = Play.Started("NO JUMP: 1\nLANE COUNT: 2\nLENGTH: 60");
		Assert.EndsWith("%", JumpNear(scene, RoadManager.usingNoJumps.Single(), 3.5f));
	}

	[Fact]
	public void ALaneChangersTriggerMovesItsSpikeToItsOtherLane()
	{
		GameScene scene = Play.Started("LANE CHANGER: 1\nLANE COUNT: 3\nLENGTH: 60");
		LaneChanger laneChanger = RoadManager.usingLaneChangers.Single();
		Assert.Equal("FastAppear", laneChanger.spikeAnim00.lastTrigger);
		Assert.Equal("FastDisappear", laneChanger.spikeAnim01.lastTrigger);
		Assert.Equal(RoadManager.currentPoses[RoadManager.laneChangerSpike01].x, laneChanger.spikeAnim01.transform.position.x);
		Rigidbody ball = BallOnLaneOf(laneChanger.spikeAnim01);
		Assert.True(Play.Until(() => laneChanger.spikeAnim01.lastTrigger == "Appear", 5));
		Assert.Equal("Disappear", laneChanger.spikeAnim00.lastTrigger);
		Assert.True(Play.Until(Play.GameOverShown, 5));
		Assert.InRange(ball.transform.position.z - laneChanger.spikeAnim01.transform.position.z, -1.5f, 0.5f);
	}

	[Fact]
	public void ADoubleObstacleFillsASecondLane()
	{
		GameScene scene = Play.Started("STATIC WALL: 1\nLANE COUNT: 2\nDOUBLE OBSTACLE RATE: 1.00\nLENGTH: 60");
		Assert.Equal(2, RoadManager.usingWalls.Count);
		Assert.Equal(RoadManager.usingWalls[0].transform.position.z, RoadManager.usingWalls[1].transform.position.z);
		Assert.Equal(2, System.Math.Abs(RoadManager.usingWalls[0].transform.position.x - RoadManager.usingWalls[1].transform.position.x));
	}
}
