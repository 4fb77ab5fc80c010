/*
 * Ends the whole process at once with the given exit code.
 */
using System;

namespace Qualara.Core.Systems
{
    internal class SystemControls : ISystemControls
    {
        public void Shutdown(int returnCode)
        {
            Environment.Exit(returnCode);
        }
    }
}
