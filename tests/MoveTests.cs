using Example;
using UnityEngine;
using Xunit;
using static Typed;

/// <summary>
/// The moves the fighters' animator controller plays from the scripts' parameters.
/// </summary>
public class MoveTests
{
	public MoveTests()
	{
		PlayerPrefs.DeleteAll();
		Host.Start(1, true);
	}

	[Fact]
	public void DodgesSmashAttackAndCounterFollowUp()
	{
		Play("call Challenges LaunchChallenge 3", "wait 140");
		foreach (AI_Handler ai in Object.FindObjectsOfType<AI_Handler>())
		{
			ai.StopAllCoroutines();
			ai.enabled = false;
			ai.GetComponent<PlayerScript>().inputVelocity = Vector2.zero;
		}
		PlayerScript player = Fighter(0), rival = Fighter(2);
		Fighter(1).transform.position = new Vector3(-6f, 0f, 0f);
		rival.transform.position = player.transform.position + Vector3.right;
		rival.facingControl.ForceFaceLeft();
		Play(Hold("L", 5));
		Play("L RightArrow");
		rival.OnActionDown = true;
		Play("wait 30");
		Assert.Equal(0f, player.myDamage);
		Assert.True(player.transform.position.x > rival.transform.position.x + 2f);
		Assert.Equal(-1, player.facingControl.currentFacing);

		float x = player.transform.position.x;
		Play(Hold("L", 5));
		Play("L RightArrow", "wait 30");
		Assert.Equal(x + 3.2f, player.transform.position.x, 1);
		Assert.Equal(-1, player.facingControl.currentFacing);

		rival.transform.position = player.transform.position - Vector3.right;
		Play("LeftArrow", "LeftArrow J", "wait 60");
		Assert.Equal(10f, rival.myDamage);

		rival.transform.position = player.transform.position - Vector3.right;
		rival.facingControl.ForceFaceRight();
		Play("DownArrow", "DownArrow K", "wait 5");
		rival.OnActionDown = true;
		Play("wait 40");
		Assert.Equal(0f, player.myDamage);
		Assert.Equal(20f, rival.myDamage);
	}
}
