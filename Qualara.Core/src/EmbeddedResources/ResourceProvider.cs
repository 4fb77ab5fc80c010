/*
 * Reads manifest resources embedded in an assembly, naming them by the assembly's simple name
 * followed by a dot-separated relative path.
 */
using System.IO;
using System.Reflection;

namespace Qualara.Core.EmbeddedResources
{
    public class ResourceProvider
    {
        public static Stream GetStream(string resourceRelativePath, Assembly assembly)
        {
            // A missing leading dot is added, so "Data.file.json" and ".Data.file.json" resolve to
            // the same resource.
            if(!resourceRelativePath.StartsWith("."))
                resourceRelativePath = $".{resourceRelativePath}";
                        
            return assembly.GetManifestResourceStream($"{assembly.GetName().Name}{resourceRelativePath}");
        }

        public static string GetStreamAsString(string resourceRelativePath, Assembly assembly)
        {
            using (var stream = GetStream(resourceRelativePath, assembly))
            {
                // An unknown resource name yields a null stream, which is passed on as a null
                // string.
                if (stream == null)
                    return null;

                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
