// Part of the engine stand-in (no Unity type): hooks the input's and 2D physics' per-frame work
// into the player loop when the Engine assembly loads: input edges at the start of each frame
// (PlayerLoop.EarlyUpdate), 2D trigger checks before Update (PlayerLoop.BeforeUpdate), and
// clearing that state on Reset.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class EngineHooks
    {
        [ModuleInitializer]
        internal static void Install()
        {
            PlayerLoop.EarlyUpdate += Input.NewFrame;
            PlayerLoop.BeforeUpdate += Physics2D.CheckTriggers;
            PlayerLoop.Resetting += Input.Reset;
            PlayerLoop.Resetting += Physics2D.Reset;
            PlayerLoop.Resetting += Screen.Reset;
        }
    }
}
