using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a fresh host in-process with an empty temp save folder, and the game's static state as on a new start.
public abstract class HostFixture : IDisposable
{
	/// <summary>
	/// A fresh folder per fixture, so no test sees a save left by another.
	/// </summary>
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid().ToString("N"));

	protected HostFixture()
	{
		Restart();
	}

	// As a new run of the program on the same save folder.
	protected void Restart()
	{
		foreach (Type t in typeof(UserData).Assembly.GetTypes())
		{
			// Clearing the singleton's static instance makes the next Instance access build a new
			// one, as on a fresh start.
			if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
				t.BaseType.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				if (!t.ContainsGenericParameters && typeof(UnityEvent).IsAssignableFrom(f.FieldType))
					((UnityEvent)f.GetValue(null)).RemoveAllListeners();
		}
		typeof(IAPController).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.Boot(Data);
	}

	protected static void Load(string scene)
	{
		Host.Load(scene);
	}

	protected static string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands)
			output += Host.Command(c);
		return output;
	}

	// The world map as a player reaches it: from the main menu, which reads the user data.
	protected static void LoadWorldMap()
	{
		Load("MainMenu");
		Do("click Start", "wait 3");
		Assert.Equal("WorldMap", EngineHost.ActiveScene);
	}

	protected static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static T Find<T>(string name) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
			if (c.name == name)
				return c;
		return null;
	}

	public void Dispose()
	{
		try
		{
			// A file still held open must not fail the test that just passed.
			Directory.Delete(Data, true);
		}
		catch (IOException)
		{
		}
	}
}
