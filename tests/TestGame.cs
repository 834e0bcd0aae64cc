using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as Unity games do: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Starts the game as the host does and drives it with the host's commands.
	public static class TestGame
	{
		// A clean engine and framework (every static back to its start value), a fresh save folder,
		// then the boot and its first frame.
		public static void Boot(bool debug = false, int seed = 1)
		{
			PlayerLoop.Reset();
			foreach (Type type in typeof(CaltaDex.GameManager).Assembly.GetTypes())
			{
				if (!type.IsGenericTypeDefinition) ResetStatics(type);
			}
			UnityEngine.Random.InitState(seed);
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "labyrinth-test-" + Guid.NewGuid().ToString("N"));
			Host.Program.Boot(debug);
		}

		// Writable statics back to their defaults, then the static initializer runs again
		// (TypeInitializer.Invoke does nothing once a type is initialized).
		private static void ResetStatics(Type type)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
			if (type.TypeInitializer == null) return;
			DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}

		// Runs host commands (each followed by one frame) and returns what they printed.
		public static string Run(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands) Host.Program.Run(command, output);
			return output.ToString();
		}
	}
}
