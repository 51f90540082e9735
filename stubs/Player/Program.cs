// The host's part of the game (stand-in for the Unity player): sets the platform, builds the scene,
// runs frames and carries out the typed commands of README.md.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Start(args.Length > 0 ? args[0] : "editor", args.Length > 1 ? args[1] : null);
		string line;
		while((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if(line == string.Empty || line.StartsWith("#")) continue;
			Engine.Print("> " + line);
			if(line == "quit") break;
			try { run(line); }
			catch(Exception e) { Engine.Print("Exception: " + (e.InnerException ?? e).Message); }
		}
	}

	public static void run(string line)
	{
		string[] p = line.Split(' ', 2);
		string rest = p.Length > 1 ? p[1].Trim() : string.Empty;
		switch(p[0])
		{
		case "call": call(rest); break;
		case "click": click(find(rest)); break;
		case "answer": answer(rest); break;
		case "wait": Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); return;
		case "show": show(find(rest)); return;
		default: Engine.Print("Unknown command: " + p[0]); return;
		}
		Engine.Frame();
	}

	/// OBJECT[/CHILD...]: the first name is an active object, the rest are child names or indices.
	static GameObject find(string path)
	{
		string[] names = path.Split('/');
		GameObject go = GameObject.Find(names[0]);
		for(int i = 1; go != null && i < names.Length; i++)
		{
			Transform found = null;
			for(int c = 0; c < go.transform.childCount && found == null; c++)
				if(go.transform.GetChild(c).name == names[i]) found = go.transform.GetChild(c);
			// A number names the child at that index (e.g. a dropdown's rows, which share a name).
			if(found == null && int.TryParse(names[i], out int n) && n < go.transform.childCount) found = go.transform.GetChild(n);
			go = found == null ? null : found.gameObject;
		}
		if(go == null) throw new Exception("no active object " + path);
		return go;
	}

	static void call(string rest)
	{
		string[] p = rest.Split(' ', 3);
		string[] cm = p[1].Split('.');
		Component comp = find(p[0]).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == cm[0]);
		if(comp == null) throw new Exception(p[0] + " has no " + cm[0]);
		MethodInfo m = comp.GetType().GetMethods().First(x => x.Name == cm[1] && x.GetParameters().Length == (p.Length > 2 ? 1 : 0));
		object[] arg = p.Length > 2 ? new object[] { convert(p[2], m.GetParameters()[0].ParameterType) } : new object[0];
		m.Invoke(comp, arg);
	}

	static object convert(string s, Type t)
	{
		if(t.IsEnum) return Enum.Parse(t, s);
		return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void click(GameObject go)
	{
		Button b = go.GetComponents<Button>().FirstOrDefault();
		Toggle t = go.GetComponents<Toggle>().FirstOrDefault();
		EventTrigger e = go.GetComponents<EventTrigger>().FirstOrDefault();
		if(b != null) { if(b.interactable) b.onClick.Invoke(); }
		else if(t != null) t.isOn = !t.isOn;
		else if(e != null) e.delegates[0].callback.Invoke(null);
		else throw new Exception(go.name + " has nothing to click");
	}

	static void answer(string r)
	{
		PoqXert.MessageBox.DialogResult d;
		Reign.MessageBoxResult m;
		if(Enum.TryParse(r, true, out d) && PoqXert.MessageBox.MsgBox.answer(d)) return;
		if(!(Enum.TryParse(r, true, out m) && Reign.MessageBoxManager.answer(m)))
			Engine.Print("No message box is open for " + r);
	}

	/// Prints the active texts under the object, as the screen shows them.
	static void show(GameObject go)
	{
		foreach(Text t in go.GetComponentsInChildren<Text>())
			if(t.enabled && !string.IsNullOrEmpty(t.text)) Engine.Print("  " + t.gameObject.name + ": " + t.text.Replace("\n", " | "));
	}
}
