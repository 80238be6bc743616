/*
 * Covers the main menu, lifter selection and level selection scenes through Game's Boot helper,
 * checking saved prefs, button icons, music, ad and store log lines, and which scene is loaded.
 * The asserted loadedLevel values show scene 0 as the main menu, 1 as lifter selection, 3 as level
 * selection and 2 as gameplay. Lifters boots the game and presses Play. LevelButtons can store
 * UnlockedLevel and then loads scene 3 directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void M1_MainMenuStartsMusicAndAsksForAds ()
	{
		Boot ();
		// After 2 s on the menu the music plays, and each ad call has been logged exactly once.
		Type ("wait 2");
		Assert.True (Get<AudioSource> ("BGsound").isPlaying);
		Assert.Equal ("SoundOn", Get<RawImage> ("SoundBtn").texture.name);
		Assert.Equal (1, Count ("Ads: banners removed"));
		Assert.Equal (1, Count ("Ads: interstitial asked at MainMenu"));
		Assert.Equal (1, Count ("Ads: Chartboost interstitial shown"));
	}

	[Fact]
	public void M2_SoundButtonTurnsPrefIconAndMusicOffAndOn ()
	{
		Boot ();
		Type ("MainMenu SoundBtnPressed");
		Assert.Equal (0, PlayerPrefs.GetInt ("Sound", 1));
		Assert.Equal ("SoundOff", Get<RawImage> ("SoundBtn").texture.name);
		Assert.False (Get<AudioSource> ("BGsound").isPlaying);
		// Reloading the menu keeps the music off, because the Sound pref is now 0.
		Application.LoadLevel (0);
		Type ("wait 0.1");
		Assert.False (Get<AudioSource> ("BGsound").isPlaying);
		Type ("MainMenu SoundBtnPressed");
		Assert.Equal (1, PlayerPrefs.GetInt ("Sound"));
		Assert.Equal ("SoundOn", Get<RawImage> ("SoundBtn").texture.name);
		Assert.True (Get<AudioSource> ("BGsound").isPlaying);
	}

	[Fact]
	public void M3_PlayOpensLifterSelectionRateAndMoreOpenStorePages ()
	{
		Boot ();
		// Rate and More Games log OpenURL lines for store pages, and Play then loads scene 1.
		Type ("MainMenu RateBtnPressed", "MainMenu MoreGameBtnPressed", "MainMenu PlayBtnPressed", "wait 0.1");
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.example.forkliftgame", Out.ToString ());
		Assert.Contains ("OpenURL https://play.google.com/store/apps/dev?id=", Out.ToString ());
		Assert.Equal (1, Application.loadedLevel);
	}

	void Lifters ()
	{
		Boot ();
		Type ("MainMenu PlayBtnPressed", "wait 0.1");
	}

	[Fact]
	public void M4_BrowsingTurnsThePanelShowsLocksAndIgnoresATapDuringTheTurn ()
	{
		Lifters ();
		Assert.True (Find ("Indicator"));
		// Each completed turn is 50°. The second right tap comes 0.2 s into the first turn and is
		// ignored, so after 0.6 s the panel is at 50°, not 100°. The lifter shown there is locked,
		// with the lock image, UnlockAll and the left button visible. The indicator stays hidden
		// until 0.5 s later.
		Type ("LifterSelection RightBtnPressed", "wait 0.2", "LifterSelection RightBtnPressed", "wait 0.4");
		Assert.Equal (50, Find ("LifterPanel").transform.eulerAngles.y, 2);
		Assert.True (Find ("LockImage") && Find ("UnlockAll") && Find ("LeftBtn"));
		Assert.Null (Find ("Indicator"));
		Type ("wait 0.5");
		Assert.True (Find ("Indicator"));
	}

	[Fact]
	public void EdgeButtonsHideAtLifters1And3AndUnlockedLiftersShowNoLock ()
	{
		Lifters ();
		// Two full turns reach 100°, where the right button is hidden. Turning back to 0° hides
		// the left button, and the lifter there shows no lock.
		Type ("LifterSelection RightBtnPressed", "wait 0.6", "LifterSelection RightBtnPressed", "wait 0.6");
		Assert.Equal (100, Find ("LifterPanel").transform.eulerAngles.y, 2);
		Assert.Null (Find ("RightBtn"));
		Type ("LifterSelection LeftButtonPressed", "wait 0.6", "LifterSelection LeftButtonPressed", "wait 0.6");
		Assert.Null (Find ("LeftBtn"));
		Assert.True (Find ("RightBtn"));
		Assert.Null (Find ("LockImage"));
	}

	[Fact]
	public void M5_SelectSavesAnUnlockedLifterAndIgnoresALockedOne ()
	{
		Lifters ();
		// Selecting the locked lifter at 50° saves nothing and stays on scene 1. The lifter at 0°
		// saves CurrentLifter 1 and loads scene 3 after the Loading screen.
		Type ("LifterSelection RightBtnPressed", "wait 0.6", "LifterSelection SelectBtnPressed", "wait 0.1");
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (0, PlayerPrefs.GetInt ("CurrentLifter"));
		Type ("LifterSelection LeftButtonPressed", "wait 0.6", "LifterSelection SelectBtnPressed");
		Assert.Equal (1, PlayerPrefs.GetInt ("CurrentLifter"));
		Assert.True (Find ("Loading"));
		Type ("wait 0.1");
		Assert.Equal (3, Application.loadedLevel);
	}

	[Fact]
	public void M6_UnlockAllAsksTheStoreAndOnlyAPaidAnswerUnlocks ()
	{
		Lifters ();
		// With InAppStore.paid false, the store answer leaves Lifter2Unlock at 0. A paid answer
		// sets both Lifter2Unlock and Lifter3Unlock and hides the lock and UnlockAll. paid is
		// reset right away so that later steps see an unpaid store.
		Type ("LifterSelection RightBtnPressed", "wait 0.6", "LifterSelection UnlockAllBtnPressed");
		Assert.Contains ("Store: unpaid", Out.ToString ());
		Assert.Equal (0, PlayerPrefs.GetInt ("Lifter2Unlock"));
		Assert.True (Find ("LockImage"));
		InAppStore.paid = true;
		Type ("LifterSelection UnlockAllBtnPressed");
		InAppStore.paid = false;
		Assert.True (PlayerPrefs.GetInt ("Lifter2Unlock") == 1 && PlayerPrefs.GetInt ("Lifter3Unlock") == 1);
		Assert.Null (Find ("LockImage"));
		Assert.Null (Find ("UnlockAll"));
	}

	void LevelButtons (int unlocked)
	{
		Boot ();
		if (unlocked > 0) PlayerPrefs.SetInt ("UnlockedLevel", unlocked);
		Application.LoadLevel (3);
		Type ("wait 0.1");
	}

	/// <summary>
	/// A level button counts as open when it is interactable and its first child is hidden; Locked
	/// requires the opposite of both.
	/// </summary>
	static bool Open (int level) => Get<Button> ("Level" + level).interactable && !Find ("Level" + level).transform.GetChild (0).gameObject.activeSelf;
	static bool Locked (int level) => !Get<Button> ("Level" + level).interactable && Find ("Level" + level).transform.GetChild (0).gameObject.activeSelf;

	[Fact]
	public void M7_OnlyLevel1IsOpenAtFirst ()
	{
		// With no UnlockedLevel stored, only level 1 is open and levels 2 to 9 are locked.
		LevelButtons (0);
		Assert.True (Open (1));
		for (int i = 2; i <= 9; i++) Assert.True (Locked (i));
	}

	[Fact]
	public void LevelsUpToUnlockedLevelOpen ()
	{
		// UnlockedLevel 4 opens level 4 and keeps level 5 locked.
		LevelButtons (4);
		Assert.True (Open (4));
		Assert.True (Locked (5));
	}

	[Fact]
	public void M8_PickingALevelSavesItAndOpensGameplayAndBackGoesHome ()
	{
		LevelButtons (0);
		// Picking level 3 saves CurrentLevel 3 and also CurrentLifter 3, then loads gameplay scene
		// 2. Back returns to scene 0.
		Type ("LevelSelection LevelSelectBtnPressed 3");
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLevel"));
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLifter"));
		Assert.True (Find ("Loading"));
		Type ("wait 0.1");
		Assert.Equal (2, Application.loadedLevel);
		LevelButtons (0);
		Type ("LevelSelection BackBtnPressed", "wait 0.1");
		Assert.Equal (0, Application.loadedLevel);
	}
}
