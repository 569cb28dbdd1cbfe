/*
 * Drives the game from a script on standard input. After resetting the engine and registering the
 * scenes, Main loads the scene named by the first argument, or StartScene, then reads one command
 * per line until input ends or the engine asks to quit. Run dispatches on the first word, and Send
 * and Show resolve objects by name. Fractional numbers are parsed with the invariant culture, so a
 * dot is the decimal separator.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

// The example host: builds the scenes, loads the one named on the command line, runs frames of 0.02 s
// and reads commands from standard input (see the README).
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static int Main (string[] args)
	{
		EngineHost.Reset ();
		Scenes.RegisterAll ();
		EngineHost.LoadScene (args.Length > 0 ? args[0] : "StartScene");
		string tLine;
		while (!EngineHost.QuitRequested && (tLine = Console.ReadLine ()) != null)
		{
			tLine = tLine.Trim ();
			// Blank lines and lines starting with # are skipped. An exception from any command, a
			// missing argument included, is printed and the loop goes on.
			if (tLine == string.Empty || tLine.StartsWith ("#"))
				continue;
			try
			{
				Run (tLine.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				Console.WriteLine ("Bad command '" + tLine + "': " + e.Message);
			}
		}
		return 0;
	}

	static float F (string s) => float.Parse (s, Inv);
	/// <summary>
	/// P reads two consecutive words as x and y; for example, "mouse down 10 20" gives (10, 20).
	/// </summary>
	static Vector2 P (string[] a, int i) => new Vector2 (F (a[i]), F (a[i + 1]));

	static void Run (string[] a)
	{
		switch (a[0])
		{
		case "wait": EngineHost.Run (F (a[1])); break;
		case "key": EngineHost.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), a[1], true)); break;
		case "axis": EngineHost.SetAxis (a[1], F (a[2])); break;
		case "mouse":
			if (a[1] == "down") EngineHost.MouseDown (P (a, 2));
			else if (a[1] == "up") EngineHost.MouseUp (P (a, 2));
			else EngineHost.MouseMove (P (a, 2));
			break;
		case "touch":
			if (a[1] == "none") EngineHost.NoTouch ();
			else EngineHost.Touch ((TouchPhase)Enum.Parse (typeof (TouchPhase), a[1], true), P (a, 2));
			break;
		case "platform": EngineHost.SetPlatform ((RuntimePlatform)Enum.Parse (typeof (RuntimePlatform), a[1], true)); break;
		case "screen": EngineHost.SetScreen (int.Parse (a[1]), int.Parse (a[2])); break;
		case "send": Send (a); break;
		// The rest of the line is joined back, so names with spaces such as Main Camera work here.
		case "show": Show (string.Join (" ", a, 1, a.Length - 1)); break;
		case "scene": EngineHost.LoadScene (a[1]); break;
		case "account": Facebook.Unity.FB.UseAccount (a[1]); break;
		default: Console.WriteLine ("Unknown command: " + a[0]); break;
		}
	}

	static GameObject Find (string pName)
	{
		GameObject tObject = GameObject.Find (pName);
		if (tObject == null)
			Console.WriteLine ("Not found: " + pName);
		return tObject;
	}

	static void Send (string[] a)
	{
		GameObject tTarget = Find (a[1]);
		if (tTarget == null)
			return;
		// With no word after the method name, the message is sent without an argument.
		if (a.Length < 4)
		{
			tTarget.SendMessage (a[2]);
			return;
		}
		string tText = string.Join (" ", a, 3, a.Length - 3);
		object tArg = tText;
		double tNumber;
		GameObject tOther;
		// A whole number smaller in size than int.MaxValue goes as an int and any other number as
		// a float: "3" sends 3, "2.5" sends 2.5f and "1e10" sends a float. Text that names an
		// object sends its Collider if it has one, else the GameObject; any other text goes as the
		// string.
		if (double.TryParse (tText, NumberStyles.Float, Inv, out tNumber))
			tArg = tNumber == Math.Floor (tNumber) && Math.Abs (tNumber) < int.MaxValue ? (object)(int)tNumber : (float)tNumber;
		else if ((tOther = GameObject.Find (tText)) != null)
			tArg = tOther.GetComponent<Collider> () != null ? (object)tOther.GetComponent<Collider> () : tOther;
		tTarget.SendMessage (a[2], tArg);
	}

	static void Show (string pName)
	{
		GameObject tObject = Find (pName);
		if (tObject == null)
			return;
		var tLine = new StringBuilder ();
		tLine.Append (tObject.name).Append (" active=").Append (tObject.activeInHierarchy)
			.Append (" position=").Append (tObject.transform.position).Append (" scale=").Append (tObject.transform.localScale);
		// Passing true includes inactive children, so text on hidden pages still appears.
		foreach (var tText in tObject.GetComponentsInChildren<UnityEngine.UI.Text> (true))
			tLine.Append (" text=\"").Append (tText.text).Append ('"');
		foreach (var tText in tObject.GetComponentsInChildren<TextMesh> (true))
			tLine.Append (" text=\"").Append (tText.text).Append ('"');
		foreach (var tText in tObject.GetComponentsInChildren<GUIText> (true))
			tLine.Append (" text=\"").Append (tText.text).Append ('"');
		Console.WriteLine (tLine);
	}
}
