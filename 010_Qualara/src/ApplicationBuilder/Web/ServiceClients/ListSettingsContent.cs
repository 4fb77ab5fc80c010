/*
 * Holds list settings content as one SerializedContent string under its own Id;
 * ListSettings.Content refers to it.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("ListSettingsContent Id={Id}")]
    public class ListSettingsContent
    {
        public int Id { get; set; }
        public string SerializedContent { get; set; }
    }
}
