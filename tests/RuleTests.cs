/*
 * Checks single components on bare GameObjects: how FacingControl turns and rotates, and how
 * CommandHandler maps input names onto a PlayerScript's flags and the shared input direction.
 * Tests run one at a time because they share static state, and each constructor calls Typed.Reset.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
	public RuleTests()
	{
		Typed.Reset();
	}

	static PlayerScript Fighter()
	{
		// The collider and FacingControl are added before PlayerScript.
		GameObject go = new GameObject("fighter");
		go.AddComponent<BoxCollider>();
		go.AddComponent<FacingControl>();
		return go.AddComponent<PlayerScript>();
	}

	[Fact]
	public void FacingTurnsTowardsTheTargetAndShowsInTheRotation()
	{
		FacingControl facing = new GameObject("f").AddComponent<FacingControl>();
		facing.MatchFacing();
		// After MatchFacing, the origin counts as in front.
		Assert.True(facing.IsInFrontOf(new Vector3(0, 0, 0)));
		facing.FaceTowards(new Vector3(-3, 0, 0));
		Assert.Equal(-1, facing.GetFacingDir());
		// Facing x = -3 gives a direction of -1 and a 270-degree yaw; forcing right gives 90.
		Assert.Equal(270f, facing.transform.eulerAngles.y, 3);
		Assert.False(facing.IsInFrontOf(new Vector3(2, 0, 0)));
		facing.ForceFaceRight();
		Assert.True(facing.FacingRight);
		Assert.Equal(90f, facing.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void CommandsSetPressHeldAndReleaseFlagsAndTheSharedDirection()
	{
		CommandHandler commands = new GameObject("c").AddComponent<CommandHandler>();
		commands.pScript = Fighter();
		commands.ReceiveInputDown("Attack");
		Assert.True(commands.pScript.OnActionDown && commands.pScript.OnActionHeld);
		commands.ReceiveInputUp("Attack");
		Assert.True(commands.pScript.OnActionRelease);
		Assert.False(commands.pScript.OnActionHeld);
		commands.ReceiveInputDown("Jump");
		commands.ReceiveInputUp("Jump");
		Assert.True(commands.pScript.OnJumpDown);
		Assert.False(commands.pScript.OnJumpHeld);

		commands.ReceiveContinuousInput("LeftWalk");
		commands.ReceiveContinuousInput("Up");
		// LeftWalk sets x to -0.9 and Up sets y to 1 in the shared direction.
		Assert.Equal(new Vector2(-0.9f, 1f), globalValues.inputVelocity);
		commands.ReceiveInputUp("RightRun");
		// Releasing RightRun zeroes x even though LeftWalk set it, and y stays at 1.
		Assert.Equal(new Vector2(0f, 1f), globalValues.inputVelocity);
	}
}
