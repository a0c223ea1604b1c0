// Plays Unity's part: opens a scene, then runs one action a line from standard input and
// prints the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main(string[] args) {
		// Any first argument but "stages" opens the title scene; the zero-second frame runs Start
		// and Update once without advancing Engine.time.
		if (args.FirstOrDefault() == "stages") Scenes.stages(); else Scenes.title();
		Engine.frame(0);
		show();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				// Splits at the first space only, so "notify FREE 100 Rubies" gives "notify" and
				// "FREE 100 Rubies".
				run(line.Trim().Split(' ', 2));
				show();
			} catch (Exception e) {
				// An exception thrown inside an invoked method arrives wrapped, so the inner
				// message is printed when there is one; either way reading goes on with the next
				// line.
				Console.WriteLine($"can't run \"{line}\": {(e.InnerException ?? e).Message}");
			}
		}
	}

	static void run(string[] w) {
		if (w[0] == "Escape") Engine.frame(0.1f, KeyCode.Escape);
		else if (w[0] == "wait") for (int i = 0; i < Math.Round(double.Parse(w[1]) * 10); i++) Engine.frame(0.1f);
		else if (w[0] == "notify") OneSignal.open(w[1]);
		else {
			// Splits at the last dot, so "Title.ClickStart" calls ClickStart on the first
			// component of the object Title that has a public method of that name.
			int dot = w[0].LastIndexOf('.');
			if (dot < 0) throw new ArgumentException("not an action");
			var name = w[0][(dot + 1)..];
			var c = find(w[0][..dot]).components.FirstOrDefault(c => c.GetType().GetMethod(name) != null)
				?? throw new ArgumentException("no method " + name);
			var m = c.GetType().GetMethod(name);
			// Every parameter is built from the same argument text.
			m.Invoke(c, m.GetParameters().Select(p => arg(p.ParameterType, w[1])).ToArray());
		}
	}

	static GameObject find(string name) =>
		Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

	/// <summary>
	/// An int is parsed; a Toggle parameter names an object whose toggle is flipped before the
	/// call, as a tap would; any other type gets the text itself.
	/// </summary>
	static object arg(Type type, string s) {
		if (type == typeof(int)) return int.Parse(s);
		if (type != typeof(Toggle)) return s;
		var toggle = find(s).GetComponent<Toggle>();
		toggle.isOn = !toggle.isOn;
		return toggle;
	}

	// Each active object that shows something: its texts, toggles, sprites, numbers and position.
	static void show() {
		var line = "";
		foreach (var o in Engine.objects.Where(o => o.activeSelf)) {
			var shown = o.components.SelectMany(c => c.GetType().GetFields().Where(f => !f.IsStatic).Select(f => (f.Name, v: f.GetValue(c))))
				.Where(p => p.v is string || p.v is Sprite || p.v?.GetType().IsPrimitive == true)
				.Select(p => p.Name + "=" + (p.v is Sprite s ? s.name : p.v)).ToList();
			if (!o.transform.position.Equals(default(Vector3))) shown.Add("at " + o.transform.position);
			// An object that has components but nothing to show is skipped unless it is named as a
			// panel; an object without components still appears by its name.
			if (shown.Count == 0 && o.components.Count > 0 && !o.name.EndsWith("Panel")) continue;
			var e = o.name + (shown.Count > 0 ? "[" + string.Join(", ", shown) + "]" : "");
			// Starts a new output line once this entry would take it past 100 characters.
			if (line.Length + e.Length > 100) {
				Console.WriteLine(line);
				line = "";
			}
			line += (line == "" ? "| " : "  ") + e;
		}
		Console.WriteLine(line);
	}
}
