// Stand-in for the Unity engine: Time, Input and Screen. The host sets the input and the screen
// size; the frame loop in Engine keeps the clock.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static bool inFixed;
		internal static float frameDelta;

		// Scaled by timeScale; inside FixedUpdate it is the fixed step.
		public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float time { get; internal set; }
	}

	public static class Input
	{
		static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly bool[] mouse = new bool[3];

		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton(int button) => mouse[button];
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

		public static void SetMouseButton(int button, bool down) => mouse[button] = down;
		public static void SetButton(string buttonName, bool down)
		{
			if (down) buttons.Add(buttonName);
			else buttons.Remove(buttonName);
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
