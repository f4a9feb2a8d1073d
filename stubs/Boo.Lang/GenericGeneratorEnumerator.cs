// Stands in for Boo.Lang.GenericGeneratorEnumerator<T>, the state-machine base of emitted generator enumerators.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>, IEnumerator
	{
		protected int _state;
		protected T _current;

		public T Current => _current;

		object IEnumerator.Current => _current;

		public abstract bool MoveNext();

		public void Reset() => throw new NotSupportedException();

		public void Dispose() { }

		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state) => Yield(state, default(T));
	}
}
