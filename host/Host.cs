// The host: it does Unity's part. It loads scenes through the scene table, steps frames, and carries out the
// typed commands (tap, screen, wait, key, drag, pause, resume, quit). Tests drive the game through it too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
	public const float FRAME = 1f / 30f;
	/// Between pause and resume the app is in the background, and no frames run.
	public static bool paused;

	/// Starts an empty engine at scene AppInit; setUp runs on the empty engine first.
	public static void Start(Action setUp = null)
	{
		Engine.Reset();
		Scenes.Install();
		setUp?.Invoke();
		SceneManager.LoadScene("AppInit");
	}

	public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(FRAME); }
	public static void Wait(float seconds) { Step(Math.Max(1, (int)Math.Ceiling(seconds / FRAME))); }

	/// Steps until the condition holds, or fails after the given game seconds.
	public static bool StepUntil(Func<bool> condition, float seconds = 60f)
	{
		for (int i = 0; i < seconds / FRAME; i++) { if (condition()) return true; Step(); }
		return condition();
	}

	/// The live object at PATH, without supplying what is missing.
	public static GameObject Lookup(string path)
	{
		string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
		IEnumerable<GameObject> level = Engine.roots;
		GameObject found = null;
		foreach (string part in parts)
		{
			found = level.Where(g => g.name == part).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();
			if (found == null) return null;
			level = Children(found);
		}
		return found;
	}

	static IEnumerable<GameObject> Children(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++) yield return go.transform.GetChild(i).gameObject;
	}

	/// A click on the object at PATH: NGUI sends it the message "OnClick". Where no object has that path, an IMGUI
	/// button or toggle of that text, drawn in the last frame, is pressed on the next GUI pass.
	public static string Tap(string path)
	{
		GameObject go = Lookup(path);
		if (go == null && GUI.recordedControls.Contains(path)) { GUI.pressed = path; return "pressed " + path; }
		if (go == null || !go.activeInHierarchy) return "no active object at " + path;
		if (!TakesClicks(go)) return "the collider is off at " + path;
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return "tapped " + path;
	}

	// NGUI sends no click to an object whose collider is switched off.
	static bool TakesClicks(GameObject go) { return go.GetComponents<Collider>().All(c => c.enabled); }

	/// A mouse drag by (dx, dy) pixels over ten frames, from the middle of the screen.
	public static void Drag(float dx, float dy)
	{
		Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Input.mousePosition = start;
		Input.mouseHeld = true;
		Step();
		for (int i = 1; i <= 10; i++)
		{
			Input.mousePosition = new Vector3(start.x + dx * i / 10f, start.y + dy * i / 10f, 0f);
			Step();
		}
		Input.mouseHeld = false;
		Step();
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	/// Each active label as PATH = text, the paths of active objects that take clicks, and the IMGUI labels.
	public static string ScreenText()
	{
		StringBuilder sb = new StringBuilder();
		List<string> clicks = new List<string>();
		foreach (GameObject root in Engine.roots) Walk(root, sb, clicks);
		if (clicks.Count > 0) sb.AppendLine("taps: " + string.Join(" | ", clicks));
		foreach (string label in GUI.recordedLabels) sb.AppendLine("gui: " + label.Replace("\n", "\\n"));
		if (GUI.recordedControls.Count > 0) sb.AppendLine("gui taps: " + string.Join(" | ", GUI.recordedControls));
		return sb.ToString();
	}

	static void Walk(GameObject go, StringBuilder sb, List<string> clicks)
	{
		if (!go.activeInHierarchy) return;
		UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			sb.AppendLine(PathOf(go) + " = " + label.text.Replace("\n", "\\n"));
		if ((go.GetComponents<UIEventListener>().Any(l => l.onClick != null) || go.GetComponents<UIEventTrigger>().Any(t => t.onClick.Count > 0)) && TakesClicks(go))
			clicks.Add(PathOf(go));
		foreach (GameObject child in Children(go).ToList()) Walk(child, sb, clicks);
	}

	/// Runs one typed command. Returns false for quit.
	public static bool Command(string line, Action<float> wait)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		string[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "tap": System.Console.WriteLine(Tap(arg)); break;
			case "screen": System.Console.Write(ScreenText()); System.Console.WriteLine("--"); break;
			case "wait" when Number(arg, out float seconds): wait(seconds); break;
			case "key" when Enum.TryParse(arg, true, out KeyCode key) && Enum.IsDefined(key): Input.PressKey(key); break;
			case "drag" when d.Length == 2 && Number(d[0], out float dx) && Number(d[1], out float dy): Drag(dx, dy); break;
			case "wait": case "key": case "drag": System.Console.WriteLine("cannot read: " + line); break;
			case "pause": paused = true; Engine.SendToAll("OnApplicationPause", true); break;
			case "resume": paused = false; Engine.SendToAll("OnApplicationPause", false); break;
			case "quit": Engine.SendToAll("OnApplicationQuit"); return false;
			default: System.Console.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	static bool Number(string s, out float f)
	{
		return float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
	}
}
