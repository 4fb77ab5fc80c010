/*
 * Builder exposing the context builder and a mutable module list, and producing the application
 * from them.
 */
using Qualara.Core.App;
using Qualara.Core.App.Builder;
using System.Collections.Generic;

namespace Qualara.Core
{
    public interface IApplicationBuilder
    {
        AppContextBuilder AppContextBuilder { get; }
        List<IModule> Modules { get; }
        IApplication Build();
    }
}
