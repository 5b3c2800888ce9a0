using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game shares static state (StaticVariables, PlayerPrefs, singletons): one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh through the host, as a new player would, and captures what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	// The game's static values as a fresh start has them, taken before any test runs.
	static readonly Dictionary<FieldInfo, object> initial = typeof (StaticVariables).GetFields (BindingFlags.Static | BindingFlags.Public)
		.ToDictionary (f => f, f => Copy (f.GetValue (null)));
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter ();
	protected readonly GameHost host;

	protected GameTest ()
	{
		Console.SetOut (output);
		foreach (KeyValuePair<FieldInfo, object> field in initial)
			field.Key.SetValue (null, Copy (field.Value));
		host = new GameHost ();
	}

	static object Copy (object value)
	{
		return value is List<int> ? new List<int> ((List<int>)value) : value;
	}

	/// <summary>Runs the lines, one a line, and returns what they printed.</summary>
	protected string Run (string lines)
	{
		int start = output.GetStringBuilder ().Length;
		foreach (string line in lines.Split ('/', '\n'))
			host.Run (line);
		return output.ToString ().Substring (start);
	}

	protected static T Find<T> (string name = null) where T : Component
	{
		return Object.FindObjectsOfType<T> ().FirstOrDefault (c => name == null || c.name == name);
	}

	protected static GameObject Active (string name)
	{
		return GameObject.Find (name);
	}

	public void Dispose ()
	{
		Console.SetOut (console);
	}
}
