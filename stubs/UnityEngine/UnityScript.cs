// Stand-in for the Unity engine's script runtimes: UnityScript.Lang (Array) and
// Boo.Lang.Runtime.RuntimeServices, which the scripts converted from UnityScript call.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's dynamic array. It is not serialized, so a cloned script gets a fresh one.
	public class Array : CollectionBase
	{
		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public int length
		{
			get { return Count; }
			set
			{
				while (Count > value) RemoveAt(Count - 1);
				while (Count < value) InnerList.Add(null);
			}
		}
		public int Push(object value) { InnerList.Add(value); return Count; }
		public void Add(object value) { InnerList.Add(value); }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		static bool IsNumber(object o) { return o is int || o is float || o is double || o is long || o is short || o is byte; }

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			if (value is string) return ((string)value).Length > 0;
			return true;
		}

		public static bool UnboxBoolean(object value) { return Convert.ToBoolean(value); }
		public static float UnboxSingle(object value) { return Convert.ToSingle(value); }
		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The namespace the scripts import; no member of it is called.
	public interface ILocalUser { }
}
