// Stand-in for the engine (UnityEngine): MonoBehaviour with coroutines, Invoke and the yield
// instructions that the game's coroutines return.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal object waitingFor;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.Call(this, methodName, value);
			return result is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.Schedule(Time.time + time, () => Engine.InvokeTimer(this, methodName, repeatRate), this, methodName);
		}
		public void CancelInvoke() { Engine.CancelTimers(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelTimers(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.timers.Any(t => t.owner == this && t.name == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
