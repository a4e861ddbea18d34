/*
 * Checks single game rules in isolation: damage per weapon and hit point sent straight to an
 * enemy's OnDamage, automatic reload, replay after a clear, throwing with no grenades, and
 * skipping the last briefing.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void DamageDependsOnTheWeaponAndHeadShotsCountMore()
	{
		Game.Mission(1);
		AIBehaviour enemy = Game.Find<AIBehaviour>("enemy 1.2");
		// Points 3 and 1 units above the enemy's position stand for a head hit and a body hit.
		Vector3 head = enemy.transform.position + new Vector3(0, 3, 0), body = enemy.transform.position + new Vector3(0, 1, 0);
		Shoot(enemy, head);
		Assert.Equal(30 - 9, enemy.health);
		Shoot(enemy, body);
		Assert.Equal(30 - 9 - 3, enemy.health);
		MainGameInfo.currentWeaponType = WeaponType.Ak47;
		Shoot(enemy, head);
		Shoot(enemy, body);
		// M4 hits take 9 on the head and 3 on the body, and the AK-47 takes 7.5 and 2.5, leaving
		// 8.
		Assert.Equal(30 - 9 - 3 - 7.5f - 2.5f, enemy.health);
		enemy.SendMessage("OnDamage", body, SendMessageOptions.DontRequireReceiver);
		Shoot(enemy, head);
		// This body hit is sent with no wait before the head shot, yet both count: 8 − 2.5 − 7.5 =
		// −2.
		Assert.Equal(30 - 9 - 3 - 7.5f - 2.5f - 2.5f - 7.5f, enemy.health);
	}

	// A shot from GameManager, once the enemy's last hit has played out.
	static void Shoot(AIBehaviour enemy, Vector3 point)
	{
		enemy.SendMessage("OnDamage", point, SendMessageOptions.DontRequireReceiver);
		// 0.6 seconds is 30 frames.
		Game.Do("wait 0.6");
	}

	[Fact]
	public void EmptyMagazineReloadsByItselfButNotInMissionOne()
	{
		Game.Mission(1);
		MainGameInfo.currentBulletCount = 1;
		Game.Do("press FireButton", "wait 1");
		Assert.Equal(0, MainGameInfo.currentBulletCount);
		Assert.DoesNotContain("sound human_reloading", Game.Printed);
		// Game.Mission restarts from scene 0 with a new printed record, so the checks below see
		// only this run. Mission 2 refills the 30-round magazine by itself.
		Game.Mission(2);
		MainGameInfo.currentBulletCount = 1;
		Game.Do("press FireButton", "wait 1");
		Assert.Equal(30, MainGameInfo.currentBulletCount);
		Assert.Contains("sound human_reloading", Game.Printed);
	}

	[Fact]
	public void ReplayAfterAClearedMissionPlaysItAgain()
	{
		Game.Mission(1);
		Game.Do("press FireButton", "wait 20", "tap OnReplayButtonPressed", "wait 1.1");
		Assert.Equal(0, MainGameInfo.currentMission);
		// Replaying a cleared mission still records progress 1, but goes back to mission index 0.
		Assert.Equal(1, PlayerPrefs.GetInt("MaxLevels"));
		Assert.NotNull(Game.Find("levelMembers[0]"));
	}

	[Fact]
	public void NoGrenadeGoesWhenNoneAreLeft()
	{
		Game.Mission(3);
		MainGameInfo.currentGrenadeCount = 0;
		Game.Do("tap OnGrenadeThrow", "wait 2");
		Assert.DoesNotContain("grenade(Clone)", Game.Printed);
		// With no grenades, no grenade copy is created and enemy 3.1 keeps its 60 health.
		Assert.Equal(60, Game.Find<AIBehaviour>("enemy 3.1").health);
	}

	[Fact]
	public void SkippingTheLastMissionsBriefingShowsThePlayer()
	{
		Game.Mission(7);
		// Skipping the briefing shows the player at once, with its controller enabled.
		Assert.NotNull(Game.Find("Player"));
		Assert.True(Game.Find<com.ootii.AI.Controllers.AdventureController>("Player").enabled);
	}
}
