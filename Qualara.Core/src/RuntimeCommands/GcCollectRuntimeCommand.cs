/*
 * Runtime command "gc" that forces a full garbage collection and logs managed memory use before
 * and after it, keeping both log lines off the console.
 */
using System;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.RuntimeCommands
{
    public class GcCollectRuntimeCommand : BaseRuntimeCommand
    {
        private readonly ILog<GcCollectRuntimeCommand> _log;
        protected override string Command => "gc";
        protected override string Description => "gc collect";

        public GcCollectRuntimeCommand(ILog<GcCollectRuntimeCommand> log)
        {
            _log = log;
        }

        protected override void Process(string command)
        {
            _log.Info($"Memory used before garbage collection: {GC.GetTotalMemory(false):N0}", LoggingBehaviour.DoNotDisplayToConsole);
            GC.Collect();
            // Passing true makes GetTotalMemory wait briefly for collection and finalizers before
            // it measures, unlike the first reading.
            _log.Info($"Memory used after garbage collection:  {GC.GetTotalMemory(true):N0}", LoggingBehaviour.DoNotDisplayToConsole);
        }
    }
}
