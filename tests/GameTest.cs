using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh: the game's statics back to their first values, the stand-in
/// engine reset, the host's scenes registered, and every printed line captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	static List<(FieldInfo field, object value)> firstValues;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		ResetStatics();
		Engine.Reset();
		Console.SetOut(output);
		Stubs.AdServer.Start();
		Scenes.Register();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	static void ResetStatics()
	{
		if (firstValues == null)
		{
			firstValues = new List<(FieldInfo, object)>();
			var types = new List<Type>(typeof(LevelScript).Assembly.GetTypes());
			types.Add(typeof(GoogleAnalytics));
			foreach (Type type in types)
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
					{
						firstValues.Add((field, field.GetValue(null)));
					}
				}
			}
		}
		foreach (var (field, value) in firstValues)
		{
			field.SetValue(null, value is IList && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value);
		}
	}

	/// <summary>What the game and the stand-ins printed since the last call.</summary>
	protected string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Command(command);
		}
	}

	/// <summary>Loads scene 0, which counts the launch and loads scene 1.</summary>
	protected static void Launch()
	{
		Application.LoadLevel(0);
		Host.Frames(2);
	}

	/// <summary>From the intro with the given control choice to a loaded, playing level.</summary>
	protected static void PlayLevel(int level, string controls = "buttons", string steering = "touch")
	{
		Launch();
		Run("frames 20", "click " + controls, "frames 12");
		Menu_LevelSelect.LoadLevel(level, true);
		Host.Frames(12);
		if (Menu_Ingame.self.selectionScreen.activeSelf)
		{
			Run("click " + steering, "frames 12");
		}
		Run("key Return", "frames 5");
		Assert.True(Menu_LevelSelect.playing);
	}

	/// <summary>Level 1 by keyboard from its start: taxi to the pickup, stop there, let the passengers board.</summary>
	protected static void Board()
	{
		Run("hold Space", "frames 150", "release Space", "hold LeftAlt", "frames 30", "release LeftAlt", "frames 800");
		Assert.Equal(LevelScript.STATE_FLIGHT, LevelScript.state);
	}

	protected static Vector3 PlanePosition => Motorcycle_Controller.self.body.position;
}
