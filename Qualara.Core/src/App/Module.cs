/*
 * A simple module holding a folder string and its init steps. The debugger display shows the
 * folder and the number of init steps.
 */
namespace Qualara.Core.App
{
    using Qualara.Core.App.ModuleInits;
    using System.Collections.Generic;
    using System.Diagnostics;

    [DebuggerDisplay("Module: Folder={Folder} ModuleInits.Count={ModuleInits.Count}")]
    public class Module : IModule
    {
        public Module(string folder, IReadOnlyList<IModuleInit> moduleInits)
        {
            ModuleInits = moduleInits;
            Folder = folder;
        }

        public string Folder { get; }

        public IReadOnlyList<IModuleInit> ModuleInits { get; }
    }
}
