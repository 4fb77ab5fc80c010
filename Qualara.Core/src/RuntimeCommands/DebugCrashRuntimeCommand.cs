/*
 * Runtime command "crash" that throws an ApplicationException on a new thread, so the exception
 * goes through process-wide unhandled exception handling.
 */
using System;
using System.Threading;

namespace Qualara.Core.RuntimeCommands
{
    public class DebugCrashRuntimeCommand : BaseRuntimeCommand
    {
        protected override string Command => "crash";
        protected override string Description => "Debug crash to send email";

        protected override void Process(string command)
        {
            // Nothing catches the exception on the new thread, and by default an unhandled
            // exception ends the process.
            new Thread(SendUnhandledException).Start();
        }

        //need to explicitly create another thread to test the exception handler
        private void SendUnhandledException()
        {
            throw new ApplicationException();
        }
    }
}
