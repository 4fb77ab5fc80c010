/*
 * Creates an empty container builder, wraps it in a context builder, loads modules against that
 * builder, and returns an application builder holding both.
 */
namespace Qualara.Core
{
    using System.Collections.Generic;
    using App;
    using App.Builder;
    using Container;

    public static class Bootstrapper
    {
        public static IApplicationBuilder CreateApplication()
        {
            var container = new AppContainerBuilder();
            var builder = new AppContextBuilder(container);
            List<IModule> modules = ModuleLoader.LoadModules(builder);
            return new ApplicationBuilder(builder, modules);
        }
    }
}
