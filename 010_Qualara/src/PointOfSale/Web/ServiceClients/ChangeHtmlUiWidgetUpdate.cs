/*
 * Update for an HTML widget on a UI dashboard. UniqueId is required, and HtmlContent is Optional
 * with a non-nullable string inside.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeHtmlUiWidgetUpdate : IModelUpdateContract<UiDashboard>
{
    public Optional<string> HtmlContent { get; set; }
    public required Guid UniqueId { get; set; }
}
