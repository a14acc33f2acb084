using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Puts the game's static state back as it was when the process started, so that each test starts
/// the game as a new run of the app would: singletons and switches get their first values back
/// and kept lists (recorded calls, paid products) are emptied.
/// </summary>
static class StaticState
{
	static readonly Assembly GAME = typeof(AppLauncherMenu).Assembly;
	static List<(FieldInfo Field, object First)> s_Fields;

	public static void Reset()
	{
		if (s_Fields == null)
		{
			Type[] types = GAME.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToArray();
			foreach (Type t in types)
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			s_Fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToList();
		}
		foreach ((FieldInfo field, object first) in s_Fields)
		{
			if (!field.IsInitOnly)
				field.SetValue(null, first);
			object value = field.GetValue(null);
			if (value != null && !(value is Array) && (value is ICollection || value.GetType().Name.StartsWith("HashSet")))
				value.GetType().GetMethod("Clear").Invoke(value, null);
		}
	}
}
