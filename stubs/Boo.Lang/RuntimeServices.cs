// Stands in for Boo.Lang.Runtime.RuntimeServices, the dynamic-operator helpers that compiled Boo/UnityScript calls.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs)
				return true;
			if (lhs == null || rhs == null)
				return false;
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				if (lhs is decimal || rhs is decimal)
					return ToDecimal(lhs) == ToDecimal(rhs);
				if (IsInteger(lhs) && IsInteger(rhs))
					return lhs is ulong || rhs is ulong ? ToDecimal(lhs) == ToDecimal(rhs) : Convert.ToInt64(lhs) == Convert.ToInt64(rhs);
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			}
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);

		public static string op_Addition(string lhs, object rhs) => string.Concat(lhs, Text(rhs));

		public static string op_Addition(object lhs, string rhs) => string.Concat(Text(lhs), rhs);

		public static int Len(object obj)
		{
			switch (obj)
			{
				case null: throw new ArgumentNullException(nameof(obj));
				case string s: return s.Length;
				case ICollection c: return c.Count;
				default: throw new ArgumentException("Len: object has no length: " + obj.GetType());
			}
		}

		public static int UnboxInt32(object value) => value is int i ? i : Convert.ToInt32(value, CultureInfo.InvariantCulture);

		public static float UnboxSingle(object value) => value is float f ? f : Convert.ToSingle(value, CultureInfo.InvariantCulture);

		static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

		static decimal ToDecimal(object value) => Convert.ToDecimal(value, CultureInfo.InvariantCulture);

		static bool IsInteger(object value) => value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ulong || value is ushort || value is char;

		static bool IsNumber(object value) => IsInteger(value) || value is float || value is double || value is decimal;
	}
}
