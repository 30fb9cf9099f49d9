// Stand-in for the UnityScript runtime that the scripts converted from UnityScript still call.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object a, object b) => string.Concat(a, b);
		public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);
		public static object Coerce(object value, Type toType) => Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
	}
}

namespace UnityScript.Lang
{
	/// <summary>UnityScript's dynamic array.</summary>
	public sealed class Array : System.Collections.ArrayList { }

	public static class UnityBuiltins
	{
		public static float parseFloat(int value) => value;
	}
}
