/*
 * A single path string held in a feature's FeaturePaths list, with an Id of its own.
 */
#nullable enable
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("FeaturePath Id={Id}")]
    public class FeaturePath
    {
        public int Id { get; set; }

        public string? Path { get; set; }
    }
}
