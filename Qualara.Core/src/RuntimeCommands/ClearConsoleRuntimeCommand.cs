/*
 * Runtime command that clears the console when the input is "cls", in any letter case.
 */
using System;

namespace Qualara.Core.RuntimeCommands
{
    public class ClearConsoleRuntimeCommand : BaseRuntimeCommand
    {
        protected override string Command => "cls";
        protected override string Description => "clear console";

        protected override void Process(string command)
        {
            Console.Clear();
        }
    }
}
