/*
 * Forwards trace text to the Debug class; because Debug.Write is conditional on DEBUG, builds
 * without it output nothing.
 */
using System.Diagnostics;

namespace ELBELIA.RT.Services.Settings
{
    public class DebugTraceListener : TraceListener
    {
        public override void Write(string message)
        {
            Debug.Write(message);
        }

        public override void WriteLine(string message)
        {
            Debug.WriteLine(message);
        }
    }
}
