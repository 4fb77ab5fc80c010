/*
 * Loads the qualara.*.dll files from the application base directory once per process and logs
 * assembly versions, then has each assembly listed by QualaraAssemblies.GetLoadedAssemblies
 * register its container components. An assembly's referenced assemblies in that list are handled
 * before it, and initializers inside one assembly run in ascending Stage order. LoadModules then
 * groups the collected initializers by their defining assembly, lets server initializers register
 * services, and wraps each group in a module.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Qualara.Core.App;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Reflection;
using Qualara.Core.Container;
using Qualara.Core.Exceptions;
using Qualara.Core.App.Builder;
using Qualara.Core.App.ModuleInits;
using Qualara.Core.Logging.NLog;

namespace Qualara.Core
{
    public static class ModuleLoader
    {
        /// <summary>
        /// Set only after loading and version logging finish, so an exception on the way leaves it
        /// false and a later call repeats the whole step.
        /// </summary>
        private static bool _assembliesLoaded;

        public static List<IModule> LoadModules(IAppContextBuilder appContextBuilder)
        {
            LoadAssemblies();
            var moduleInits = RegisterComponents(appContextBuilder.Container);
            var basePath = System.AppDomain.CurrentDomain.BaseDirectory;
            var modules = new List<IModule>();
            // GroupBy keeps first-appearance order, and initializers were collected
            // dependencies-first, so modules come out in the same order. Assemblies without
            // initializers produce no module.
            foreach (var g in moduleInits.GroupBy(i => i.GetType().Assembly))
            {
                // Services are registered only after every assembly has registered its components,
                // and only by initializers that implement IServerModuleInit.
                foreach (var moduleInit in g.OfType<IServerModuleInit>())
                    moduleInit.RegisterServices(appContextBuilder.Registries.ServiceRegistry);
                modules.Add(new App.Module(basePath!, g.ToList()));
            }
            return modules;
        }

        private class AssemblyVersionInfo
        {
            public AssemblyVersionInfo(Assembly assembly)
            {
                AssemblyName = assembly.GetName().Name;
                var informationalVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                    ?.InformationalVersion;
                // Keeps the '+' and at most seven characters after it. Example: "1.4.0+abcdef1234"
                // has '+' at index 5, so Substring(0, 13) gives "1.4.0+abcdef1". Without a '+',
                // LastIndexOf returns -1 and the full string is kept. A missing attribute leaves
                // the version null.
                var buildUnderscoreIndex = informationalVersion?.LastIndexOf('+');
                var shortenedVersion = buildUnderscoreIndex >= 0
                    ? informationalVersion?.Substring(0, Math.Min(buildUnderscoreIndex.Value + 8, informationalVersion.Length))
                    : informationalVersion;
                var continuousIntegrationBuild = assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                    .Any(it => it.Key == "ContinuousIntegrationBuild" && it.Value == "true");
                // JIT tracking on the DebuggableAttribute is used as the sign of a debug build. A
                // missing attribute counts as not debug.
                var debug = assembly.GetCustomAttribute<DebuggableAttribute>()?.IsJITTrackingEnabled ?? false;
                Version = shortenedVersion +
                    (continuousIntegrationBuild ? " CI" : "") +
                    (debug ? " DEBUG" : "");
                BuildDate = assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(it => it.Key == "BuildDate")?.Value;
            }

            public string? AssemblyName { get; }
            public string? Version { get; }
            public string? BuildDate { get; }
        }

        private static List<IModuleInit> RegisterComponents(IAppContainerRegistry registry)
        {
            var moduleInits = new List<IModuleInit>();
            var assemblies = QualaraAssemblies.GetLoadedAssemblies();
            var processedAssembliesNames = new HashSet<string>();
            foreach (var assembly in assemblies)
                RegisterAssemblyComponents(assembly, assemblies, processedAssembliesNames, registry, moduleInits);
            return moduleInits;
        }

        private static void RegisterAssemblyComponents(Assembly assembly, IList<Assembly> assemblies,
            ISet<string> processedAssemblyNames,
            IAppContainerRegistry appContainerRegistry, IList<IModuleInit> modelInits)
        {
            // HashSet.Add returns false for a full name already seen, which stops repeat
            // registration and endless recursion on cyclic references.
            if (!processedAssemblyNames.Add(assembly.FullName!)) return;
            foreach (var referencedAssemblyName in assembly.GetReferencedAssemblies())
            {
                // Only references found in the given list are followed, matched by full name
                // including version, so other libraries are skipped.
                var referencedAssembly = assemblies.FirstOrDefault(x => x.GetName().FullName == referencedAssemblyName.FullName);
                if (referencedAssembly != null)
                    RegisterAssemblyComponents(referencedAssembly, assemblies, processedAssemblyNames,
                        appContainerRegistry, modelInits);
            }

            var assemblyInits = new List<IModuleInit>();
            foreach (var type in GetAssemblyTypes(assembly))
            {
                object? moduleRegistrar = null;
                // A type that is both registrar and initializer is created once, and that same
                // instance is reused below. Activator needs a public parameterless constructor,
                // otherwise it throws.
                if (typeof(IModuleRegistrar).IsAssignableFrom(type))
                {
                    moduleRegistrar = Activator.CreateInstance(type)!;
                    ((IModuleRegistrar)moduleRegistrar).RegisterComponents((IQualaraAppContainerRegistry)appContainerRegistry);
                }

                if (typeof(IModuleInit).IsAssignableFrom(type))
                {
                    assemblyInits.Add((IModuleInit)(moduleRegistrar ?? Activator.CreateInstance(type)!));
                }
            }

            // List.Sort is not stable, so initializers sharing a Stage have no guaranteed relative
            // order.
            assemblyInits.Sort((i, j) => i.Stage.CompareTo(j.Stage));

            foreach (var moduleInit in assemblyInits)
                moduleInit.RegisterComponents(appContainerRegistry);

            // Added after this assembly's own registration, so the shared list holds referenced
            // assemblies' initializers first.
            modelInits.AddRange(assemblyInits);
        }


        private static Type[] GetAssemblyTypes(Assembly assembly)
        {
            try
            {
                // Interfaces count as abstract, so they are filtered out along with abstract
                // classes.
                return assembly.GetTypes().Where(i => !i.IsAbstract).ToArray();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Every loader failure is joined into one message, with the fusion log added when
                // present, and rethrown as a single exception.
                var builder = new StringBuilder();
                foreach (var e in ex.LoaderExceptions)
                {
                    builder.AppendLine(e.Message);
                    if (e is FileNotFoundException fileNotFoundException && !string.IsNullOrEmpty(fileNotFoundException.FusionLog))
                    {
                        builder.AppendLine("Fusion Log:");
                        builder.AppendLine(fileNotFoundException.FusionLog);
                    }

                    builder.AppendLine();
                }

                throw new AssemblyGetTypesException(builder.ToString());
            }
        }

        private static void LoadAssemblies()
        {
            if (_assembliesLoaded) return;
            var directory = System.AppDomain.CurrentDomain.BaseDirectory;
            if (directory != null)
            {
                // Only top-level files matching qualara.*.dll, in any letter case, are loaded; the
                // entry assembly is already loaded and other libraries load through normal resolution.
                foreach (var file in Directory.GetFiles(directory, "qualara.*.dll", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive }))
                {
                    Assembly.LoadFrom(file); //Core is already loaded as an entry point, this ensures it that moduled will load too
                }
            }
            LogAssemblyVersions();
            _assembliesLoaded = true;
        }

        private static void LogAssemblyVersions()
        {
            var nlogLogger = new NlogLogger();
            var mainAssemblyVersion = new AssemblyVersionInfo(Assembly.GetEntryAssembly()!);
            // The entry assembly comes first. The others follow only when their version text
            // differs from it, grouped by version in ascending string order and by name within
            // each group.
            var assemblyVersions = new[] { mainAssemblyVersion }
                .Union(QualaraAssemblies.GetLoadedAssemblies().ToList(it => new AssemblyVersionInfo(it))
                    .Where(it => it.Version != mainAssemblyVersion.Version)
                    .GroupBy(it => it.Version)
                    .OrderBy(it => it.Key)
                    .SelectMany(it => it.OrderBy(info => info.AssemblyName)))
                .ToList();
            // The longest name sets the column width so the versions line up.
            var paddingSize = assemblyVersions.Max(it => it.AssemblyName?.Length ?? 0);
            nlogLogger.Info("Assembly versions:", LoggingBehaviour.ScopeNameDisabled);
            foreach (var assemblyVersion in assemblyVersions)
                nlogLogger.Info(
                    $"    {assemblyVersion.AssemblyName?.PadRight(paddingSize)} {assemblyVersion.Version} (built at {assemblyVersion.BuildDate})",
                    LoggingBehaviour.ScopeNameDisabled);
        }
    }
}
