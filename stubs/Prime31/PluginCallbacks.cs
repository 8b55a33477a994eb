// Not plug-in API: a helper of the Prime31 stand-ins. The real plug-ins answer from native code on a
// later frame, so the stand-ins' answers are queued here and run by a hidden object's Update on
// the next frame the engine runs (the object is made on first use and survives scene loads).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	internal class PluginCallbacks : MonoBehaviour
	{
		static PluginCallbacks m_instance;
		List<Action> m_pending = new List<Action>();

		public static void Post(Action answer)
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("Prime31PluginCallbacks");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<PluginCallbacks>();
			}
			m_instance.m_pending.Add(answer);
		}

		void Update()
		{
			// Answers posted while these run (a consume after a purchase) wait for the next frame.
			List<Action> now = new List<Action>(m_pending);
			m_pending.Clear();
			foreach (Action answer in now)
				answer();
		}
	}
}
