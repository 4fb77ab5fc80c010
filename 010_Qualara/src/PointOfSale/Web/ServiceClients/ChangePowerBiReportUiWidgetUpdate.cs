/*
 * Update for a Power BI report widget on a UI dashboard. UniqueId is required, and
 * PowerBiReportSystemName is Optional with a non-nullable string inside.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangePowerBiReportUiWidgetUpdate : IModelUpdateContract<UiDashboard>
{
    public Optional<string> PowerBiReportSystemName { get; set; }
    public required Guid UniqueId { get; set; }
}
