// Stands in for Boo.Lang.GenericGenerator<T>, the base of the generators that the Boo/UnityScript compiler emits.
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>, IEnumerable
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
