/*
 * Picks the program's own assemblies from those loaded in the current app domain, by a
 * case-insensitive name prefix or one fixed host name.
 */
using System.Reflection;

namespace Qualara.Core.Contract.Reflection;

public static class QualaraAssemblies
{
    public static bool IsQualaraAssembly(this Assembly assembly) =>
        assembly.FullName.StartsWith("qualara", StringComparison.InvariantCultureIgnoreCase)
        || assembly.GetName().Name == "ServiceHost";

    /// <summary>
    /// Only assemblies already loaded at call time are returned.
    /// </summary>
    public static List<Assembly> GetLoadedAssemblies() =>
        AppDomain.CurrentDomain.GetAssemblies().Where(IsQualaraAssembly).ToList();
}
