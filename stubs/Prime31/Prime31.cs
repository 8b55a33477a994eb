// Plain stand-in for the shared parts of the Prime31 plug-ins the game uses: Utils.logObject
// (logs an object, list or dictionary readably), the MonoBehaviourGUI base and the HTTPVerb enum.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}

	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null)
				return "null";
			if (obj is string)
				return (string)obj;
			List<string> parts = new List<string>();
			IDictionary dict = obj as IDictionary;
			if (dict != null)
			{
				foreach (DictionaryEntry entry in dict)
					parts.Add(entry.Key + ": " + Describe(entry.Value));
				return "{ " + string.Join(", ", parts) + " }";
			}
			IEnumerable list = obj as IEnumerable;
			if (list != null)
			{
				foreach (object item in list)
					parts.Add(Describe(item));
				return "[ " + string.Join(", ", parts) + " ]";
			}
			return obj.ToString();
		}
	}
}
