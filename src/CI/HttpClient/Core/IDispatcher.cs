/*
 * Interface that takes actions and queues them for the implementer to run when it chooses.
 */
using UnityEngine;

using System;

namespace CI.HttpClient.Core
{
	public interface IDispatcher
	{
		void Enqueue(Action action);
	}
}
