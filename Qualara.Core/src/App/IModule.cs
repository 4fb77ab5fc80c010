/*
 * A module described by the list of its init steps.
 */
using Qualara.Core.App.ModuleInits;
using System.Collections.Generic;

namespace Qualara.Core.App
{
    public interface IModule
    {
        IReadOnlyList<IModuleInit> ModuleInits { get; }
    }
}
