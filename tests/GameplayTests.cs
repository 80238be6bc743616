/*
 * Drives the gameplay scene through Game's Level helper and checks how typed host commands change
 * the level setup, controls, cameras, lights, horn, lift, level end, timer, pause, scene changes,
 * the arrow and the ads. Level(n, true) has already pressed Start and the engine and then waited
 * 1.1 s, so timed expectations in those tests count from that point. A "wait" line advances the
 * clock by its seconds and a "move" line places an object. GM and Controls look up the GameManager
 * and UIController objects again on each use, so they still work after a call to Level reloads the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : Game
{
	[Fact]
	public void G1_Level2SetsUpTheLiftersChildAtStartFromPrefs ()
	{
		Level (2);
		// Level 2 drives the first child of ForkLifters[1] rather than the lifter itself, and
		// GM.Bus must be that same object, placed at the start point's z.
		var bus = GM.ForkLifters[1].transform.GetChild (0).gameObject;
		Assert.Same (bus, GM.Bus);
		Assert.True (bus.activeInHierarchy && GM.Levels[1].activeSelf);
		Assert.Equal (GM.StartPoint.transform.position.z, bus.transform.position.z);
		// Level 2 gets 180 s, two stops, the second skybox and snow, with the ItsManager object
		// switched off.
		Assert.Equal (180, GM.GetComponent<TimerScript> ().countDownSeconds);
		Assert.Equal (2, GM.StopsCount);
		Assert.Equal ("Skybox2", RenderSettings.skybox.name);
		Assert.True (Find ("Snow") && !GM.ItsManager.activeSelf);
		Assert.Equal ("Briefing for level 2", Get<Text> ("BriefingText").text);
		// By 1.5 s the music has faded to 0.4 and the TweenVolume component is gone from BGsound.
		Type ("wait 1.5");
		Assert.Equal (0.4f, Get<AudioSource> ("BGsound").volume, 2);
		Assert.Null (Get<TweenVolume> ("BGsound"));
	}

	[Fact]
	public void OnLevels1And3TheLifterItselfIsDrivenUnderTheDaySky ()
	{
		// Level 3 drives ForkLifters[2] itself, uses its child 6 as the car camera position, and
		// has the first skybox with snow off.
		Level (3);
		Assert.Same (GM.ForkLifters[2], GM.Bus);
		Assert.Same (GM.Bus.transform.GetChild (6).gameObject, GM.CarCamPos);
		Assert.Equal ("Skybox1", RenderSettings.skybox.name);
		Assert.False (GM.Snow.activeSelf);
	}

	[Fact]
	public void G2_StartClosesTheBriefingAndTheEngineBringsUpTheGame ()
	{
		Level (2);
		// The state becomes InGame and the engine sound starts right after the engine button,
		// before any wait.
		Type ("UIManager StartBtnPressed", "UIManager EngineStart EngineBtn");
		Assert.Equal (GameManager.GameState.InGame, GM.gameState);
		Assert.True (Get<AudioSource> ("EngineSound").isPlaying);
		Type ("wait 1.1");
		// After 1.1 s the briefing panel sits at y 800, the camera follows the bus and the engine
		// button is gone; 0.5 s more brings the top bar to y 400.
		Assert.Equal (800, Find ("BriefingPanel").transform.position.y);
		Assert.Same (GM.Bus, GM.currentCamTarget);
		Assert.True (Find ("engineidle") && Find ("GameplayUI") && Find ("Map"));
		Assert.Null (Find ("EngineBtn"));
		Type ("wait 0.5");
		Assert.Equal (400, Find ("TopBar").transform.position.y);
		// StartGame called directly keeps the state at None for 2.9 s and has set InGame by 3.1 s.
		Level (2);
		Type ("GameManager StartGame", "wait 2.9");
		Assert.Equal (GameManager.GameState.None, GM.gameState);
		Type ("wait 0.2");
		Assert.Equal (GameManager.GameState.InGame, GM.gameState);
	}

	[Fact]
	public void G3_DrivingControlsHoldTheirState ()
	{
		Level (2, true);
		Type ("UIController SteerRight");
		// Steering holds at ±0.67 until SteerIdle sets it back to 0.
		Assert.Equal (0.67f, Controls.SteerValue);
		Type ("UIController SteerLeft");
		Assert.Equal (-0.67f, Controls.SteerValue);
		// Holding gas sets gear 1 without braking, releasing it sets gear 0, and reverse sets gear
		// −1.
		Type ("UIController SteerIdle", "UIController HitGasDown");
		Assert.True (Controls.SteerValue == 0 && Controls.gearNo == 1 && !Controls.isBraking);
		Type ("UIController HitGasUp");
		Assert.Equal (0, Controls.gearNo);
		Type ("UIController ReverseBtnPressed");
		Assert.True (Controls.isReverse && Controls.gearNo == -1);
		Type ("UIController Gear_Drive");
		// On the gear lever, Drive gives isAccelerate 1 with the handle at y 48.7, N gives 0, and
		// Reverse gives −1 with the handle at y −64.3.
		Assert.True (Controls.isAccelerate == 1 && Find ("GearHandle").transform.localPosition.y == 48.7f);
		Type ("UIController Gear_N");
		Assert.Equal (0, Controls.isAccelerate);
		Type ("UIController Gear_Reverse");
		Assert.True (Controls.isAccelerate == -1 && Find ("GearHandle").transform.localPosition.y == -64.3f);
	}

	[Fact]
	public void G4_CamerasSwitch ()
	{
		Level (2, true);
		// The first camera change sets CamPos 1 and hides the HUD image; the reverse camera
		// targets the bus's child 7, and ChangeCamTarget alternates between GM.CamPos and the bus.
		Type ("UIController ChangeCamera");
		Assert.True (Controls.CamPos == 1 && !Controls.HUDImage.activeSelf);
		Type ("UIController ReverseCam");
		Assert.Same (GM.Bus.transform.GetChild (7).gameObject, GM.currentCamTarget);
		Type ("GameManager ChangeCamTarget");
		Assert.Same (GM.CamPos, GM.currentCamTarget);
		Type ("GameManager ChangeCamTarget");
		Assert.Same (GM.Bus, GM.currentCamTarget);
	}

	[Fact]
	public void G5_LightsToggleSunVehicleLightsAndIcon ()
	{
		Level (2, true);
		// Each press flips between night (sun at 0, vehicle lights on, LightOff icon) and day (sun
		// at 0.5, lights off, LightOn icon).
		Type ("UIManager LightsToggle LightBtn");
		Assert.True (GM.Directional.intensity == 0 && GM.busLights.activeSelf);
		Assert.Equal ("LightOff", Get<RawImage> ("LightBtn").texture.name);
		Type ("UIManager LightsToggle LightBtn");
		Assert.True (GM.Directional.intensity == 0.5f && !GM.busLights.activeSelf);
		Assert.Equal ("LightOn", Get<RawImage> ("LightBtn").texture.name);
	}

	[Fact]
	public void G6_HornPlaysWhileHeld ()
	{
		Level (2, true);
		// The horn sounds only between the play call and the stop call.
		Type ("UIManager hornSoundPlay");
		Assert.True (Get<AudioSource> ("Horn").isPlaying);
		Type ("UIManager hornSoundStop");
		Assert.False (Get<AudioSource> ("Horn").isPlaying);
	}

	[Fact]
	public void G7_LiftGoesUpSlowlyComesDownFromTheEndAndIgnoresTapsWhilePlaying ()
	{
		Level (2, true);
		var lift = GM.Bus.GetComponent<Animation> ();
		// A second tap 5 s in is ignored, so the lift still rises at speed 0.1 with the LiftDown
		// icon. By 10.1 s the lift has stopped, and the next tap plays the same clip at −0.1 from
		// its end, so its time is still above 0.98 after 0.1 s.
		Type ("UIManager LiftUpBtnPressed", "wait 5", "UIManager LiftUpBtnPressed");
		Assert.True (lift.isPlaying && lift["Liftup"].speed == 0.1f);
		Assert.Equal ("LiftDown", Get<RawImage> ("LiftBtn").texture.name);
		Type ("wait 5.1");
		Assert.False (lift.isPlaying);
		Type ("UIManager LiftUpBtnPressed", "wait 0.1");
		Assert.True (lift.isPlaying && lift["Liftup"].speed == -0.1f && lift["Liftup"].time > 0.98f);
		Assert.Equal ("LiftUp", Get<RawImage> ("LiftBtn").texture.name);
	}

	[Fact]
	public void G9_SuccessBrakesShowsThePanelUnlocksTheNextLevelAndPays ()
	{
		Level (2, true);
		// Ending the level brakes and hides the map and the gameplay UI, and 0.5 s later the
		// success panel is at y 0. Finishing level 2 stores 3 as UnlockedLevel and 200 coins, and
		// a video ad is requested.
		Type ("GameManager CheckLevelEnd", "wait 0.5");
		Assert.Equal (GameManager.GameState.LevelSuccess, GM.gameState);
		Assert.True (Controls.isBraking && !Find ("Map") && !Find ("GameplayUI"));
		Assert.Equal (0, Find ("LevelSuccessPanel").transform.position.y);
		Assert.Equal (3, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.Equal (200, PlayerPrefs.GetInt ("Coins"));
		Assert.Contains ("Ads: video ad asked", Out.ToString ());
	}

	[Fact]
	public void Level7UnlocksNothingAndEverySuccessPays200 ()
	{
		Level (7, true);
		// Level 7 leaves UnlockedLevel unset, and each of the two level ends pays 200, so the
		// total is 2 × 200 = 400.
		Type ("GameManager CheckLevelEnd", "GameManager CheckLevelEnd");
		Assert.Equal (0, PlayerPrefs.GetInt ("UnlockedLevel"));
		Assert.Equal (400, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void G12_TimerCountsMinutesAndSecondsAndFailsAt0001 ()
	{
		Level (2, true);
		// Level(2, true) has already run 1.1 s, so after 1 s more 180 − 2.1 = 177.9 s remain,
		// shown as 02:58. After 176.3 s more, 1.6 s remain, shown as 00:02 while still in game.
		// After 0.2 s more, 1.4 s remain, shown as 00:01, and the level has failed with Time Over.
		Type ("wait 1");
		Assert.Equal ("02:58", Get<Text> ("TimerText").text);
		Type ("wait 176.3");
		Assert.Equal ("00:02", Get<Text> ("TimerText").text);
		Assert.Equal (GameManager.GameState.InGame, GM.gameState);
		Type ("wait 0.2");
		Assert.Equal ("00:01", Get<Text> ("TimerText").text);
		Assert.Equal (GameManager.GameState.LevelFail, GM.gameState);
		Assert.Equal ("Time Over", Get<Text> ("GameOverText").text);
	}

	[Fact]
	public void G13_FallingInTheWaterFailsTheLevelWithItsReason ()
	{
		Level (2, true);
		// Moving the bus to z −60 drops it in the water. Within 0.5 s the level fails as Bus
		// Crashed, the fail panel is at y 0, the bus brakes and a video ad is requested.
		Type ("move Bus 0 0 -60", "wait 0.5");
		Assert.Equal (GameManager.GameState.LevelFail, GM.gameState);
		Assert.Equal ("Bus Crashed", Get<Text> ("GameOverText").text);
		Assert.Equal (0, Find ("LevelFailPanel").transform.position.y);
		Assert.True (Controls.isBraking && !Find ("Map"));
		Assert.Contains ("Ads: video ad asked", Out.ToString ());
	}

	[Fact]
	public void G14_PauseFreezesTimeAndResumeBringsItBack ()
	{
		Level (2, true);
		// Pausing sets timeScale to 0, so the paused second does not count and the timer holds 180
		// − 1.1 = 178.9 s, the 1.1 s being the wait inside Level(2, true). Resume restores
		// timeScale 1 and sends the pause panel back to y −800.
		Type ("UIManager PauseBtnPressed", "wait 1");
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (0, Find ("PausePanel").transform.position.y);
		Assert.True (!Find ("GameplayUI") && !Find ("MapCamera"));
		Assert.Contains ("Ads: interstitial asked at Pause", Out.ToString ());
		Assert.Equal (178.9f, GM.GetComponent<TimerScript> ().countDownSeconds, 2);
		Type ("UIManager ResumeBtnPressed", "wait 1");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (-800, Find ("PausePanel").transform.position.y);
		Assert.True (Find ("GameplayUI") && Find ("MapCamera"));
	}

	[Fact]
	public void G15_RestartNextAndHomeLoadTheirScenes ()
	{
		Level (2, true);
		// Restart from pause shows Loading and resets timeScale to 1 before gameplay scene 2
		// reloads with state None. Next then loads scene 1, and Home loads scene 0.
		Type ("UIManager PauseBtnPressed", "UIManager RestartBtnPressed");
		Assert.True (Find ("Loading") && Time.timeScale == 1);
		Type ("wait 0.1");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (GameManager.GameState.None, GM.gameState);
		Type ("UIManager NextBtnPressed", "wait 0.1");
		Assert.Equal (1, Application.loadedLevel);
		Level (2);
		Type ("UIManager HomeBtnPressed", "wait 0.1");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void G20_ArrowPointsAtTheSpinningTargetAndTheIndicatorBlinks ()
	{
		Level (2);
		Assert.True (Find ("Indicator"));
		// The indicator blinks: it is hidden at 0.6 s and shown again 0.5 s later.
		Type ("wait 0.6");
		Assert.Null (Find ("Indicator"));
		Type ("wait 0.5");
		Assert.True (Find ("Indicator"));
		// With the bus moved to x 10, the arrow (the bus's child 0) points within 0.1° of
		// ArrowTarget, and the target has turned about y.
		Type ("UIManager StartBtnPressed", "move Bus 10 0 0", "wait 1");
		var arrow = GM.Bus.transform.GetChild (0);
		var target = Find ("ArrowTarget").transform;
		Assert.True (Vector3.Angle (arrow.forward, target.position - arrow.position) < 0.1f);
		Assert.True (target.eulerAngles.y > 0);
	}

	[Fact]
	public void G21_BannersAreRemovedEvery5SecondsAndTheLevelIsLogged ()
	{
		Level (4);
		int before = Count ("Ads: banners removed");
		// Over 10.05 s on level 4 the banners are removed twice, once per 5 s. The count is taken
		// relative to the removals logged before the wait.
		Type ("wait 10.05");
		Assert.Equal (before + 2, Count ("Ads: banners removed"));
		Assert.Contains ("Ads: screen LevelNumber 4", Out.ToString ());
	}
}
