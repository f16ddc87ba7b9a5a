// Stand-in for Boo.Lang.Runtime.RuntimeServices (Boo/UnityScript runtime, not available here): the helpers that
// decompiled UnityScript calls for ==, string +, unboxing and coercion. Equality honours Unity's "destroyed equals null".
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object lo && (rhs == null || rhs is UnityEngine.Object)) return lo == (UnityEngine.Object)rhs;
			if (rhs is UnityEngine.Object ro && lhs == null) return ro == null;
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static bool UnboxBoolean(object value)
		{
			return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		public static uint UnboxUInt32(object value)
		{
			return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
		}

		// Boo truth: null, false, zero, "" and a destroyed Unity object are false; anything else is true.
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is UnityEngine.Object o) return o != null;
			if (value is string s) return s.Length > 0;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			return true;
		}

		// Converts value to toType: as is when it already is one, else through a user conversion operator,
		// else a numeric/IConvertible conversion; throws InvalidCastException otherwise (as Boo does).
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			Type from = value.GetType();
			foreach (Type owner in new[] { from, toType })
				foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && toType.IsAssignableFrom(m.ReturnType))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m.Invoke(null, new[] { value });
					}
				}
			if (value is IConvertible && (toType.IsPrimitive || toType == typeof(decimal) || toType == typeof(string)))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException(string.Format("Cannot coerce {0} to {1}", from, toType));
		}

		static bool IsNumber(object o)
		{
			switch (Type.GetTypeCode(o.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					return true;
			}
			return false;
		}
	}
}
