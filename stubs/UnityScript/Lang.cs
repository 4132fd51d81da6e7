// Stand-in for the UnityScript runtime helpers that the scripts call.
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

		// Walks the list by index.
		internal class Enumerator : IEnumerator
		{
			readonly Array array;
			int index = -1;
			public Enumerator(Array array) { this.array = array; }
			public object Current { get { return array[index]; } }
			public bool MoveNext() { return ++index < array.length; }
			public void Reset() { index = -1; }
		}
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
		public static float parseFloat(int value) { return value; }
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}
}
