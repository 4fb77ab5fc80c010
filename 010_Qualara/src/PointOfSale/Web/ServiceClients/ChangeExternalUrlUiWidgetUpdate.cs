/*
 * Update for an external URL widget on a UI dashboard. UniqueId is required, and ExternalUrl is
 * Optional with a non-nullable string inside.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeExternalUrlUiWidgetUpdate : IModelUpdateContract<UiDashboard>
{
    public Optional<string> ExternalUrl { get; set; }
    public required Guid UniqueId { get; set; }
}
