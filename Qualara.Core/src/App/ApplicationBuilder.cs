/*
 * Builds one application from a context builder and a list of modules, and runs every module's
 * init steps. Build works once. Application registers itself in the container and builds the
 * context. On Init it gathers every module's inits, sorts them by Stage and calls them in two
 * passes.
 */
using Qualara.Core.App.Builder;
using Qualara.Core.App.ModuleInits;
using Qualara.Core.Container;
using LightInject;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.App
{
    public class ApplicationBuilder : IApplicationBuilder
    {
        private bool _buildAlreadyCalled;

        public ApplicationBuilder(AppContextBuilder appContextBuilder, List<IModule> modules)
        {
            AppContextBuilder = appContextBuilder;
            Modules = modules;
        }

        public AppContextBuilder AppContextBuilder { get; }
        public List<IModule> Modules { get; }

        public IApplication Build()
        {
            // A second call throws, so each builder yields only one Application and one built
            // context.
            if (_buildAlreadyCalled) throw new InvalidOperationException("Build can be called only once");

            _buildAlreadyCalled = true;

            return new Application(AppContextBuilder, Modules);
        }

        public class Application : IApplication
        {
            public Application(IAppContextBuilder contextBuilder, IReadOnlyList<IModule> modules)
            {
                // Registered before Build so the built context's container can supply this
                // application to components that depend on IApplication.
                contextBuilder.Container.RegisterInstance<IApplication>(this); // for moment we need to inject app itself to other components
                Context = contextBuilder.Build();
                Modules = modules;
            }

            public void Init()
            {
                var moduleInits = GetModuleInits();

                foreach (var moduleInit in moduleInits)
                {
                    moduleInit.Init(Context);
                }

                // The second pass starts only after every Init has run. For stages 0 and 1 the
                // order is Init(0), Init(1), AfterInit(0), AfterInit(1).
                foreach (var moduleInit in moduleInits)
                {
                    moduleInit.AfterInit(Context);
                }
            }

            private List<IModuleInit> GetModuleInits()
            {
                var result = Modules.SelectMany(t => t.ModuleInits).ToList();
                // List.Sort is not stable, so inits with equal Stage have no guaranteed relative
                // order.
                result.Sort((lhs, rhs) => lhs.Stage.CompareTo(rhs.Stage));

                return result;
            }

            public IAppContext Context { get; }
            public IReadOnlyList<IModule> Modules { get; }
        }
    }
}
