// Stand-in for Unity's UnityScript runtime (Boo.Lang.Runtime and UnityScript.Lang), which
// NuGet does not serve: only the members that the decompiled scripts call.
using System;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

		public static bool EqualityOperator(object lhs, object rhs) { return Equals(lhs, rhs); }

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return toType == typeof(string) ? value.ToString() : Convert.ChangeType(value, toType);
		}
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
		private readonly List<object> items = new List<object>();

		public void Add(object item) { items.Add(item); }

		public int length { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
	}
}
