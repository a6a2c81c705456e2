// Stand-in for Thread Ninja (CielaSpike): the "async" coroutine runs as an ordinary coroutine on the main loop.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
		{
			return behaviour.StartCoroutine(routine);
		}
	}
}
