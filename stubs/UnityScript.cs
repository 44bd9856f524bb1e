// The UnityScript runtime is not served on NuGet; these are small stand-ins for the two pieces the
// game's converted scripts call.
using System;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}
	}
}

namespace UnityScript.Lang
{
	// UnityScript's growable untyped array.
	public class Array
	{
		readonly List<object> items = new List<object>();

		public void Add(object value)
		{
			items.Add(value);
		}

		// A typed copy, e.g. ToBuiltin(typeof(int)) returns an int[].
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				result.SetValue(items[i], i);
			return result;
		}
	}
}
