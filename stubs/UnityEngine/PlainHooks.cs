// Not part of Unity: ties the GUI and Input stand-ins to the player loop of EngineHost (GUI.BeginFrame /
// GUI.EndFrame around the OnGUI pass, Input.EndFrame at the end of each frame, their ResetState on
// EngineHost.Reset; the physics stand-in's state too).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class PlainHooks
	{
#pragma warning disable CA2255 // the hooks must be in place before the first frame
		[ModuleInitializer]
		internal static void Attach()
		{
			EngineHost.GuiPassStarting += GUI.BeginFrame;
			EngineHost.GuiPassEnded += GUI.EndFrame;
			EngineHost.FrameEnding += Input.EndFrame;
			EngineHost.Resetting += GUI.ResetState;
			EngineHost.Resetting += Input.ResetState;
			EngineHost.Resetting += Physics.ResetState;
		}
	}
}
