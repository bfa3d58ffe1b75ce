// Stand-in for WPF's WindowsBase, for the tests only: Linux has no WindowsBase to run, and the engine's
// GameSettingsService touches PresentationTraceSources in its static constructor. It holds just the members
// the engine calls; the engine and the app never reference it, and on Windows the real WPF runs.
namespace System.Diagnostics
{
    public static class PresentationTraceSources
    {
        public static TraceSource DataBindingSource { get; } = new TraceSource("System.Windows.Data");

        public static void Refresh()
        {
            Trace.Refresh();
        }
    }
}
