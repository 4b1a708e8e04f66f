// Stands in for the engine's device updates: hooks the physics step, the sound device and the
// legacy animation clock into the stand-in frame loop (Engine), and clears their state on reset.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class DeviceHooks
	{
#pragma warning disable CA2255 // a stand-in library must hook the loop before any host code runs
		[ModuleInitializer]
		internal static void Install()
		{
			Engine.AfterFixedUpdate += CollisionWorld.Step;
			Engine.FrameEnd += OnFrameEnd;
			Engine.Resetting += OnResetting;
		}
#pragma warning restore CA2255

		static void OnFrameEnd(float unscaledFrameLength)
		{
			AudioDevice.Advance(unscaledFrameLength);
			float scaled = Time.deltaTime;
			foreach (Animation animation in Object.FindObjectsOfType<Animation>())
			{
				if (animation.enabled)
					animation.Advance(scaled);
			}
		}

		static void OnResetting()
		{
			CollisionWorld.Reset();
			AudioDevice.Reset();
			Gizmos.color = Color.white;
		}
	}
}
