// Stands in for UnityScript.Lang.Array, UnityScript's dynamic array of objects.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly ArrayList items;

		public Array(object[] items)
		{
			this.items = new ArrayList(items);
		}

		public object this[int index]
		{
			get => items[index];
			set => items[index] = value;
		}
	}
}
