// Stand-in for the UnityScript and Boo runtime helpers that the compiled scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	// UnityScript's growable list of objects.
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		// Growing pads with nulls; shrinking drops the tail.
		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object value) { items.Add(value); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
		public IEnumerator GetEnumerator() { return new Enumerator(this); }

		// Walks the list and lets UnityRuntimeServices.Update write the current item back.
		internal class Enumerator : IEnumerator
		{
			readonly Array array;
			int index = -1;
			public Enumerator(Array array) { this.array = array; }
			public object Current { get { return array[index]; } set { array[index] = value; } }
			public bool MoveNext() { return ++index < array.length; }
			public void Reset() { index = -1; }
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) { return array.Length; }
		public static int get_length(string value) { return value.Length; }
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
		public static float parseFloat(int value) { return value; }
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			IEnumerator e = obj as IEnumerator;
			return e ?? ((IEnumerable)obj).GetEnumerator();
		}

		// A for-in loop hands back its loop variable; lists of ours take it as the current item.
		public static void Update(IEnumerator e, object newValue)
		{
			Array.Enumerator ae = e as Array.Enumerator;
			if (ae != null) ae.Current = newValue;
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			// Engine objects compare as Unity does: a destroyed one equals null.
			if ((lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object))
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			return lhs == null ? rhs == null : lhs.Equals(rhs);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (UnityEngine.Object)value;
			return true;
		}

		public static object Coerce(object value, System.Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
