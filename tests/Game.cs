using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh launch of the app: statics and PlayerPrefs as a new process has
// them, then the example's player on the menu.
public abstract class Game
{
	protected readonly UnityPlayer game;
	protected readonly StringWriter log = new StringWriter();

	protected Game()
	{
		foreach (Type type in typeof(MainMenu).Assembly.GetTypes())
			Reset(type);
		foreach (Type type in typeof(GameObject).Assembly.GetTypes())
			Reset(type);
		Console.SetOut(log);
		game = new UnityPlayer();
		game.Run("load menuScene");
	}

	static void Reset(Type type)
	{
		if (type.IsGenericTypeDefinition || type.Name.StartsWith("<")) return;
		foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (!field.IsLiteral && !field.IsInitOnly)
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		if (type.TypeInitializer == null) return;
		// Reflection won't run a static constructor twice; a call from IL does.
		DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
		ILGenerator il = rerun.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		rerun.Invoke(null, null);
	}

	// Runs the commands and returns what they printed.
	protected string Run(params string[] commands)
	{
		log.GetStringBuilder().Clear();
		foreach (string command in commands) game.Run(command);
		return log.ToString();
	}

	protected bool Shown(string name) { return game.Obj(name).activeInHierarchy; }
	protected string Text(string name) { return game.Get<UILabel>(name).text; }
	protected UI2DSprite Sprite(string name) { return game.Get<UI2DSprite>(name); }
}
