/*
 * Base for console runtime commands: TryProcess runs Process only when the input matches, and
 * returns whether it did.
 */
using System;

namespace Qualara.Core.RuntimeCommands
{
    public abstract class BaseRuntimeCommand : IRuntimeCommand
    {
        protected abstract string Command { get; }
        protected abstract string Description { get; }
        public string Usage => Command + " - " + Description;

        public bool TryProcess(string command)
        {
            if (!CommandMatchesInput(command))
            {
                return false;
            }
            Process(command);
            return true;
        }

        protected virtual bool CommandMatchesInput(string command)
        {
            // The input is lowercased and then compared exactly, so a Command containing capitals
            // can never match.
            return command.ToLower() == Command;
        }

        protected abstract void Process(string command);
    }
}
