// Stand-in for Unity's Standard Assets: CrossPlatformInput's virtual sticks and buttons, set by the host, and the ImageEffects bloom, which only keeps its state.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
		public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
	}
}
