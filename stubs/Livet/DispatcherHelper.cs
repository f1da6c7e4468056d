// Stands in for Livet's DispatcherHelper (the Livet MVVM library is not served by any registry here):
// this project's own replacement.
using System.Windows.Threading;

namespace Livet
{
    /// <summary>Holds the UI thread's dispatcher, set by the application at start.</summary>
    public static class DispatcherHelper
    {
        /// <summary>The UI thread's dispatcher (null until the application sets it).</summary>
        public static Dispatcher UIDispatcher { get; set; }
    }
}
