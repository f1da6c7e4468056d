// Test helper standing in for WPF's System.Windows.Application under Mono (see the project file):
// no Application runs in a test, so Current is null.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current
        {
            get { return null; }
        }

        public Dispatcher Dispatcher
        {
            get { return null; }
        }
    }
}
