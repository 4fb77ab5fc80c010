/*
 * An application with its built context, its modules and an initialization entry point.
 */
using System.Collections.Generic;

namespace Qualara.Core.App
{
    public interface IApplication
    {
        IAppContext Context { get; }

        IReadOnlyList<IModule> Modules { get; }

        void Init();
    }
}
