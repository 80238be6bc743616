using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Plays the game through the host as a player types it; a test fails when a script
/// threw.</summary>
public abstract class Game : IDisposable
{
	protected StringWriter Out = new StringWriter ();

	protected void Boot ()
	{
		Console.SetOut (Out);
		InAppStore.paid = false;
		Host.Boot ();
	}

	protected void Type (params string[] lines)
	{
		foreach (var line in lines) Host.Do (line);
	}

	/// <summary>Picks level n from level selection; started: briefing closed and engine on.</summary>
	protected void Level (int n, bool started = false)
	{
		Boot ();
		Type ("MainMenu PlayBtnPressed", "wait 0.1", "LifterSelection SelectBtnPressed", "wait 0.1", "LevelSelection LevelSelectBtnPressed " + n, "wait 0.1");
		if (started) Type ("UIManager StartBtnPressed", "UIManager EngineStart EngineBtn", "wait 1.1");
	}

	protected static GameObject Find (string name) => GameObject.Find (name);
	protected static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
	protected static GameManager GM => Get<GameManager> ("GameManager");
	protected static UIController Controls => Get<UIController> ("UIController");
	protected int Count (string text) => Regex.Matches (Out.ToString (), Regex.Escape (text)).Count;

	public void Dispose () => Assert.DoesNotContain ("Exception", Out.ToString ());
}
