using System.Windows.Interop;
using System.Windows.Media;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    public static class GraphicsPerformancesHelper
    {
        /// <summary>
        /// Sets the render mode of every window of the process. Call it before the first window
        /// is shown.
        /// </summary>
        public static void ChangeProcessRenderMode(LocalRenderMode mode)
        {
            RenderOptions.ProcessRenderMode = mode == LocalRenderMode.SoftwareOnly
                                                  ? RenderMode.SoftwareOnly
                                                  : RenderMode.Default;
        }
    }
}
