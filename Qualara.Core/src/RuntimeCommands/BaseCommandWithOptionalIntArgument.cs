/*
 * Base for runtime commands written as a fixed command word, optionally followed by digits, which
 * are parsed into a nullable int and passed to DoProcess.
 */
using System;
using System.Text.RegularExpressions;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.RuntimeCommands
{
    public abstract class BaseCommandWithOptionalIntArgument : BaseRuntimeCommand
    {
        private readonly string _command;
        private readonly Regex _commandRegex;

        protected BaseCommandWithOptionalIntArgument(string command)
        {
            _command = command;
            // The pattern is anchored only at the end: with "gc", the input "gc 12" captures "12"
            // and "gc" captures an empty group. Unlike the base command, this match is
            // case-sensitive.
            _commandRegex = CachedRegex.For(command + @"\s*(\d*)$");
        }

        protected override string Command => _command;

        protected override bool CommandMatchesInput(string command)
        {
            return _commandRegex.IsMatch(command);
        }

        protected override void Process(string command)
        {
            Match match = _commandRegex.Match(command);
            string optionalKeyString = match.Groups[1].Value;

            int? valueInt = null;
            if (!String.IsNullOrEmpty(optionalKeyString))
            {
                // A digit run too large for an int makes Parse throw an OverflowException.
                valueInt = Int32.Parse(optionalKeyString);
            }

            DoProcess(valueInt);
        }

        protected abstract void DoProcess(int? argumentValue);
    }
}
