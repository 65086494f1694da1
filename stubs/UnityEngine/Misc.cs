// Stand-in for Unity's API: KeyCode, TextAnchor, ConnectionTesterStatus, ExecuteInEditMode, LayerMask, UnityEvent; empty DG.Tweening and UI namespaces
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum ConnectionTesterStatus { Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchThrough = 1, PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditModeAttribute : Attribute { }

	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 } };

		// Each new name gets the next user layer: 8, 9, 10 ...
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!s_layers.TryGetValue(layerName, out layer)) s_layers[layerName] = layer = 7 + s_layers.Count;
			return layer;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_listeners.Add(call); }

		// Each listener runs in order; an exception is logged and the next one still runs.
		public void Invoke()
		{
			foreach (UnityAction call in m_listeners.ToArray())
			{
				try { call(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}

namespace DG.Tweening
{
	internal static class Placeholder { }
}

namespace UI
{
	internal static class Placeholder { }
}
