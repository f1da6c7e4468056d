using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MELDARIA.CommonLib.Reflection
{
    public static class MethodHelper
    {
        /// <summary>
        /// Returns the method at the given depth of the caller's stack: 0 is the method calling
        /// GetMethod, 1 is its caller, and so on. Null when the stack is not that deep.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MethodBase GetMethod(int depth)
        {
            var frame = new StackFrame(depth + 1, false);
            return frame.GetMethod();
        }
    }
}
