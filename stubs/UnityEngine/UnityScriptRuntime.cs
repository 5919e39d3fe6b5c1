// Stand-in for the UnityScript runtime that Unity ships (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang): the
// members the decompiled scripts call, doing what UnityScript does with them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Boo.Lang
{
	public interface ICallable { object Call(object[] args); }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
		}
		public static string op_Addition(string lhs, object rhs) { return lhs + Str(rhs); }
		public static string op_Addition(object lhs, string rhs) { return Str(lhs) + rhs; }
		/// <summary>A float as Unity's Mono prints it: "G", 7 significant digits (not .NET Core's round-trip form).</summary>
		static object Str(object o) { return o is float ? ((float)o).ToString("G7") : o; }
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs)) return true;
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object || lhs is bool || rhs is bool)
				return ToBool(lhs) == ToBool(rhs) && (lhs is bool || rhs is bool || lhs == null || rhs == null);
			if (lhs == null || rhs == null) return false;
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}
		static bool ToBool(object o) { return o is bool ? (bool)o : o is UnityEngine.Object ? (bool)(UnityEngine.Object)o : o != null; }
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return EmptyEnumerator;
			if (obj is IEnumerator) return (IEnumerator)obj;
			return ((IEnumerable)obj).GetEnumerator();
		}
		/// <summary>
		/// Update is empty in this stub, so a value assigned to the loop variable of a UnityScript
		/// for-in never reaches the list being walked, whereas UnityScript's own runtime writes it
		/// back into the list's current slot.
		/// </summary>
		public static void Update(IEnumerator e, object newValue) { }
	}

	/// <summary>UnityScript's Array: a growable list of objects.</summary>
	public class Array : CollectionBase
	{
		public Array() { }
		public Array(IEnumerable items) { foreach (object o in items) InnerList.Add(o); }
		public Array(params object[] items) : this((IEnumerable)items) { }
		public int length { get { return Count; } }
		public object this[int index] { get { return InnerList[index]; } set { InnerList[index] = value; } }
		public void Add(object o) { InnerList.Add(o); }
		public void Push(object o) { InnerList.Add(o); }
		public void Remove(object o) { InnerList.Remove(o); }
		public object Pop()
		{
			object o = InnerList[Count - 1];
			InnerList.RemoveAt(Count - 1);
			return o;
		}
		public System.Array ToBuiltin(Type type)
		{
			System.Array a = System.Array.CreateInstance(type, Count);
			InnerList.CopyTo(a, 0);
			return a;
		}
	}
}
