using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using com.ootii.Cameras;
using GlobalInfo;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	[Fact]
	public void SplashOpensTheMainMenu()
	{
		// Game.Start already waits 0.1 seconds (5 frames), which is enough for the splash in scene
		// 0 to hand over to scene 1, the main menu.
		Game.Start();
		Assert.Contains("scene 1 loaded", Game.Printed);
		Assert.NotNull(Game.Find("menuPanel"));
		Assert.Contains("banner shown", Game.Printed);
	}

	[Fact]
	public void MainMenuButtons()
	{
		Game.Start();
		// The sound button toggles. The first tap mutes the listener and gives soundImg its
		// sound_off sprite, and the second tap on the next line restores volume 1.
		Game.Do("tap OnSoundButtonPressed");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("sound_off", Game.Find<UnityEngine.UI.Image>("soundImg").sprite.name);
		Game.Do("tap OnSoundButtonPressed", "tap OnMoreButtonPressed", "tap OnRateButtonPressed", "tap PrivacyButtonPressed");
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains("open https://play.google.com/store/apps/dev", Game.Printed);
		Assert.Contains("open https://play.google.com/store/apps/details", Game.Printed);
		Assert.Contains("open http://www.privacy.example/", Game.Printed);
		// back sends Escape for one frame. On the menu it opens the exit panel in place of
		// menuPanel, and a second back closes it again.
		Game.Do("back");
		Assert.NotNull(Game.Find("exitPanel"));
		Assert.Null(Game.Find("menuPanel"));
		Game.Do("back");
		Assert.NotNull(Game.Find("menuPanel"));
		Game.Do("tap OnExitButtonPressed", "tap OnNoExitButtonPressed");
		Assert.Null(Game.Find("exitPanel"));
		// Yes on the exit panel calls Application.Quit, which clears Engine.running and so ends
		// the host's read loop.
		Game.Do("tap OnExitButtonPressed", "tap OnYesExitButtonPressed");
		Assert.False(Engine.running);
	}

	[Fact]
	public void PlayShowsAnAdAndOpensLevelSelect()
	{
		Game.Start();
		// wait 1 gives the level select time to open after the play button shows its ad and hides
		// the banner.
		Game.Do("tap OnPlayButtonPressed", "wait 1");
		Assert.Contains("ad shown (1)", Game.Printed);
		Assert.Contains("banner hidden", Game.Printed);
		Assert.NotNull(Game.Find("LevelSelect"));
	}

	[Fact]
	public void LevelSelectLocksMissionsPastTheProgress()
	{
		// With progress 1, lock_Img[1] is gone and lock_Img[2] remains. Below, only mission 2 of
		// missions 2 and 3 actually opens.
		Game.Start(1);
		Game.Do("tap OnPlayButtonPressed", "wait 1");
		Assert.Null(Game.Find("lock_Img[1]"));
		Assert.NotNull(Game.Find("lock_Img[2]"));
		// A locked mission's button leaves the level select where it is.
		Game.Do("tap OnMission_3", "wait 0.1");
		Assert.NotNull(Game.Find("LevelSelect"));
		Game.Do("back", "wait 1");
		Assert.NotNull(Game.Find("MainMenu"));
		Assert.Contains("ad shown (0)", Game.Printed);
		Game.Do("tap OnPlayButtonPressed", "wait 1", "tap OnMission_2", "wait 0.1");
		// currentMission counts from zero, so mission 2 is 1. The game itself runs in scene 3.
		Assert.Equal(1, MainGameInfo.currentMission);
		Assert.Contains("scene 3 loaded", Game.Printed);
	}

	[Fact]
	public void LoadingResetsTheStateAndOpensTheGame()
	{
		Game.Start();
		Game.Do("tap OnPlayButtonPressed", "wait 1");
		// These values are dirtied before the mission tap to show that opening a mission resets
		// health to 100, clears the fail flag and goes back to the M4.
		MainGameInfo.health = 5;
		MainGameInfo.levelFail = true;
		MainGameInfo.currentWeaponType = WeaponType.Ak47;
		Game.Do("tap OnMission_1", "wait 0.1");
		Assert.Equal(100, MainGameInfo.health);
		Assert.False(MainGameInfo.levelFail);
		Assert.Equal(WeaponType.M4, MainGameInfo.currentWeaponType);
		Assert.NotNull(Game.Find("GameManager"));
	}

	[Fact]
	public void MissionStartsWithItsBriefing()
	{
		// skip: false keeps the briefing. Mission 3 uses index 2 for its level objects and starts
		// at x 200 with 30 rounds, 3 grenades and 120 seconds.
		Game.Mission(3, skip: false);
		GameManager game = Game.Manager;
		Assert.Equal(200, game.mainCharacter.position.x);
		Assert.Equal(30, MainGameInfo.currentBulletCount);
		Assert.Equal(3, MainGameInfo.currentGrenadeCount);
		Assert.Equal(120f, MainGameInfo.gameTime);
		Assert.NotNull(Game.Find("levelMembers[2]"));
		Assert.NotNull(Game.Find("levelEnvironment[2]"));
		Assert.NotNull(Game.Find("missionBriefingsUI[2]"));
		// The player appears only between 10 and 10.6 seconds of waiting after Game.Mission
		// returns.
		Game.Do("wait 10");
		Assert.Null(Game.Find("Player"));
		Game.Do("wait 0.6");
		Assert.NotNull(Game.Find("Player"));
		Assert.NotNull(Game.Find("mainUIPanel"));
		Assert.Null(Game.Find("missionBriefingsUI[2]"));
		Assert.Equal("Mission 3", Game.Find<UILabel>("missionNumber").text);
		Assert.NotNull(Game.Find("myTouchController"));
		Assert.True(game.cameraHandler.GetComponent<AdventureRig>().enabled);
		// Axis values persist, so both hold through the 0.1 second wait, long enough for the run
		// sound and the animator input.
		Game.Do("axis Horizontal 1", "axis Vertical -1", "wait 0.1");
		Assert.Contains("sound human_running_Sound", Game.Printed);
		object parameters = typeof(Animator).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Find<Animator>("Player"));
		Assert.Equal(1f, ((Dictionary<string, object>)parameters)["InputMagnitude"]);
	}

	[Fact]
	public void HoldingFireShootsTheEnemyUnderTheCrosshair()
	{
		Game.Mission(2);
		AIBehaviour enemy = Game.Find<AIBehaviour>("enemy 2.1");
		// One press is a one-frame event, yet shots keep coming until release. In 0.95 seconds
		// three of the M4's 30 rounds go, each taking 9, the head-shot amount RuleTests checks, so
		// 30 health falls to 3.
		Game.Do("press FireButton", "wait 0.95");
		Assert.Equal(27, MainGameInfo.currentBulletCount);
		Assert.Equal("27/30", Game.Find<UILabel>("bulletAmmo_Label").text);
		Assert.Contains("sound human_m16_singleShot", Game.Printed);
		Assert.Equal(30 - 3 * 9, enemy.health);
		Assert.Equal(0.8f, Game.Find<UISprite>("aimSprite").color.r);
		// The old press is released and a fresh one sent, after which a metal impact copy is
		// created.
		Game.Do("wait 11", "release FireButton", "press FireButton", "wait 0.5");
		Assert.Contains("create metalImpactParticle(Clone)", Game.Printed);
	}

	[Fact]
	public void ReloadButtonFillsTheMagazine()
	{
		Game.Mission(2);
		// Firing for 0.7 seconds spends some rounds. The reload tap refills to 30 at once and sets
		// IsReload, while MainGameInfo.reloading clears only within the next 1.1 seconds.
		Game.Do("press FireButton", "wait 0.7", "release FireButton", "tap OnReloadButtonPressed");
		Assert.Equal(30, MainGameInfo.currentBulletCount);
		Assert.Contains("sound human_reloading", Game.Printed);
		Assert.True(Game.Find<Animator>("Player").GetBool("IsReload"));
		Game.Do("wait 1.1");
		Assert.False(MainGameInfo.reloading);
	}

	[Fact]
	public void GrenadeKillsEnemiesAndWrecksVehiclesNearby()
	{
		Game.Mission(3);
		// One grenade of mission 3's three leaves 2/3. Within 2 seconds its explosion drops both
		// enemies below zero health and detaches the vehicle from its parent.
		Game.Do("tap OnGrenadeThrow", "wait 2");
		Assert.Contains("create explosion(Clone)", Game.Printed);
		Assert.True(Game.Find<AIBehaviour>("enemy 3.1").health < 0);
		Assert.True(Game.Find<AIBehaviour>("enemy 3.2").health < 0);
		Assert.NotNull(Game.Find("explosion"));
		Assert.Null(Game.Find("vehicle").transform.parent);
		Assert.Equal("2/3", Game.Find<UILabel>("grenadeAmmo_Label").text);
	}

	[Fact]
	public void MeleeHitsTheFirstEnemyWithinReach()
	{
		Game.Mission(4);
		// Only enemy 4.1 is hit, so 4.2 keeps its full 30.
		Game.Do("tap OnMeleeAttacking");
		Assert.True(Game.Find<AIBehaviour>("enemy 4.1").health < 0);
		Assert.Equal(30, Game.Find<AIBehaviour>("enemy 4.2").health);
		Assert.Contains("sound human_meleeAttacking", Game.Printed);
	}

	[Fact]
	public void CrouchedPlayerDoesNotShoot()
	{
		Game.Mission(1);
		// While crouched, a held fire button starts no shot period and spends no round. A second
		// OnSitPressed stands the player up and clears IsCrouch.
		Game.Do("tap OnSitPressed", "press FireButton", "wait 1");
		Assert.True(MainGameInfo.sitFlag);
		Assert.False(MainGameInfo.shotPeriod);
		Assert.Equal(30, MainGameInfo.currentBulletCount);
		Game.Do("tap OnSitPressed");
		Assert.False(MainGameInfo.sitFlag);
		Assert.False(Game.Find<Animator>("Player").GetBool("IsCrouch"));
	}

	[Fact]
	public void SwitchWeaponSwapsTheGunAndItsMagazine()
	{
		Game.Mission(2);
		// Switching takes under 0.6 seconds. The AK-47 comes with a full 35-round magazine, and
		// the M4 comes back with 30.
		Game.Do("tap OnSwitchWeapon", "wait 0.6");
		Assert.Equal(WeaponType.Ak47, MainGameInfo.currentWeaponType);
		Assert.Equal("35/35", Game.Find<UILabel>("bulletAmmo_Label").text);
		Assert.NotNull(Game.Find("ak47"));
		Assert.Null(Game.Find("m4"));
		Game.Do("tap OnSwitchWeapon", "wait 0.6");
		Assert.Equal(30, MainGameInfo.currentBulletCount);
		Assert.NotNull(Game.Find("m4"));
	}

	[Fact]
	public void PauseAndResume()
	{
		Game.Mission(1);
		// Pausing shows ad 2 and swaps mainUIPanel for pausePanel. After that, gameTime stays
		// still across 2 seconds of frames.
		Game.Do("tap OnPauseButtonClicked");
		Assert.True(MainGameInfo.pauseFlag);
		Assert.NotNull(Game.Find("pausePanel"));
		Assert.Null(Game.Find("mainUIPanel"));
		Assert.Contains("ad shown (2)", Game.Printed);
		float time = MainGameInfo.gameTime;
		Game.Do("wait 2");
		Assert.Equal(time, MainGameInfo.gameTime);
		// back toggles the pause: from the pause panel it resumes, and from the game it pauses
		// again.
		Game.Do("back", "wait 0.6");
		Assert.False(MainGameInfo.pauseFlag);
		Assert.Null(Game.Find("pausePanel"));
		Assert.NotNull(Game.Find("mainUIPanel"));
		Game.Do("back");
		Assert.True(MainGameInfo.pauseFlag);
	}

	[Fact]
	public void EnemiesNoticeTurnShootAndWalk()
	{
		Game.Mission(2);
		AIBehaviour near = Game.Find<AIBehaviour>("enemy 2.1");
		Transform walker = Game.Find("enemy 2.2").transform;
		// Within 5 seconds enemy 2.1 has noticed the player, turned to face -z within a degree,
		// crouched and cost the player health. Enemy 2.2 has walked to z 30, compared to one
		// decimal place.
		Game.Do("wait 5");
		Assert.True(near.findEnemy);
		Assert.True(Vector3.Angle(near.transform.forward, new Vector3(0, 0, -1)) < 1);
		Assert.True(MainGameInfo.health < 100);
		Assert.True(Game.Find<UISlider>("healthBar").value < 1);
		Assert.True(Game.Find<Animator>("enemy 2.1").GetBool("Crouch"));
		Assert.Equal(30, walker.position.z, 1);
	}

	[Fact]
	public void ClearedMissionSavesTheProgressOnNext()
	{
		Game.Mission(1);
		// Holding fire for 20 seconds clears mission 1. MaxLevels becomes 1 only after the
		// next-level tap, which also opens mission index 1.
		Game.Do("press FireButton", "wait 20");
		Assert.NotNull(Game.Find("clearPanel"));
		Assert.Contains("ad shown (3)", Game.Printed);
		Game.Do("tap OnNextLevelPressed", "wait 1.1");
		Assert.Equal(1, PlayerPrefs.GetInt("MaxLevels"));
		Assert.Equal(1, MainGameInfo.currentMission);
		Assert.NotNull(Game.Find("levelMembers[1]"));
	}

	[Fact]
	public void LastMissionEndsWithTheFinalBriefing()
	{
		Game.Mission(7);
		// Fire is released and pressed again between the two 8 second holds. 6 seconds after the
		// last release the final briefing is up, and 10 seconds later the coming soon panel.
		Game.Do("press FireButton", "wait 8", "release FireButton", "press FireButton", "wait 8", "release FireButton", "wait 6");
		Assert.NotNull(Game.Find("finalMissionBriefingObject"));
		Game.Do("wait 10");
		Assert.NotNull(Game.Find("comingSoonPanel"));
	}

	[Fact]
	public void TimeUpFailsTheMission()
	{
		Game.Mission(1);
		// 125 seconds is past mission 1's 120 second limit, so the mission fails with the no-time
		// panel.
		Game.Do("wait 125");
		Assert.True(MainGameInfo.levelFail);
		Assert.NotNull(Game.Find("level_Fails_no_Time"));
		Assert.NotNull(Game.Find("failPanel"));
		Game.Do("tap OnMainMenuButtonPressed", "wait 1.1");
		Assert.NotNull(Game.Find("MainMenu"));
	}

	[Fact]
	public void LosingAllHealthHidesThePlayerAndFails()
	{
		Game.Mission(2);
		// Left alone in mission 2 for 40 seconds, the player loses all health. The failure sound
		// must print exactly once, not on every frame after.
		Game.Do("wait 40");
		Assert.Null(Game.Find("Player"));
		Assert.Single(Regex.Matches(Game.Printed, "sound levelFailure"));
		Assert.NotNull(Game.Find("level_Fails_no_Health"));
		Assert.NotNull(Game.Find("failPanel"));
		// Replay after a fail keeps the same mission, index 1.
		Game.Do("tap OnReplayButtonPressed", "wait 1.2");
		Assert.Equal(1, MainGameInfo.currentMission);
		Assert.NotNull(Game.Find("levelMembers[1]"));
	}
}
