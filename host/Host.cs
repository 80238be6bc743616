// The start: plays Unity's part. Loads scene 0, then reads one typed command a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main ()
	{
		// Boot has to run before any command, since it sets Engine.Build, which Engine.Load calls
		// to create each scene.
		Boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) Do (line);
	}

	public static void Boot ()
	{
		// Clears every stored int, so each run starts with no saved progress and GetInt answers
		// its default.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Engine.Build = Scenes.Build;
		Engine.Load (0);
	}

	/// <summary>One typed command: wait, move, speed, show, or a tap (object method [arg]).</summary>
	public static void Do (string line)
	{
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Runs whole 0.02 s frames: "wait 1" gives Run (1), which rounds 1 / 0.02 to 50 frames.
		if (w[0] == "wait" && w.Length == 2) {
			Engine.Run (Number (w[1]));
			return;
		}
		if (w[0] == "show" && w.Length == 2) {
			// Lists each active object with that name, where Find below returns only the first.
			var all = Engine.scene.Where (g => g.name == w[1] && g.activeInHierarchy).ToList ();
			all.ForEach (g => Console.WriteLine (Describe (g)));
			if (all.Count == 0) Console.WriteLine ("nothing active is named " + w[1]);
			return;
		}
		// The object name is the second word for move and speed and the first word otherwise:
		// "speed Bus 0 0 5" and "Bus M" both target Bus.
		var target = w.Length > 1 && (w[0] == "move" || w[0] == "speed") ? w[1] : w[0];
		var obj = GameObject.Find (target);
		if (obj == null) {
			Console.WriteLine ("nothing active is named " + target);
		} else if (w[0] == "move" && w.Length == 5) {
			obj.transform.position = Vector (w);
		} else if (w[0] == "speed" && w.Length == 5) {
			obj.rigidbody.velocity = Vector (w);
		} else if (w.Length >= 2) {
			string text = string.Join (" ", w.Skip (2));
			// The argument is the rest of the line: an int when it parses ("Bus M 3" sends 3),
			// else an active object of that name, else the text itself, or null when nothing
			// follows the method.
			object arg = int.TryParse (text, out int n) ? n : (object)GameObject.Find (text) ?? (text == "" ? null : text);
			obj.SendMessage (w[1], arg);
		} else {
			Console.WriteLine ("say: <object> <method> [arg], wait <s>, move|speed <object> <x> <y> <z>, show <object>");
		}
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float Number (string s) => float.Parse (s, System.Globalization.CultureInfo.InvariantCulture);
	/// <summary>
	/// Gives up to three decimals and drops trailing zeros: 0.5 prints "0.5", 1 prints "1", 0.12345
	/// prints "0.123".
	/// </summary>
	static string Round (float f) => f.ToString ("0.###", System.Globalization.CultureInfo.InvariantCulture);
	static Vector3 Vector (string[] w) => new Vector3 (Number (w[2]), Number (w[3]), Number (w[4]));

	/// <summary>
	/// Adds one clause per component found, in a fixed order; an object with none of them gives
	/// just its name and position.
	/// </summary>
	static string Describe (GameObject g)
	{
		string s = g.name + ": active at " + g.transform.position;
		if (g.GetComponent<Text> () is Text t) s += ", text \"" + t.text + "\"";
		if (g.GetComponent<Slider> () is Slider sl) s += ", slider " + Round (sl.value);
		if (g.GetComponent<Image> () is Image im) s += ", fill " + Round (im.fillAmount);
		if (g.GetComponent<RawImage> () is RawImage r) s += ", texture " + (r.texture ? r.texture.name : "none");
		if (g.GetComponent<Button> () is Button b) s += b.interactable ? ", button on" : ", button off";
		if (g.GetComponent<AudioSource> () is AudioSource a) s += a.isPlaying ? ", sound playing" : ", sound stopped";
		return s;
	}
}
