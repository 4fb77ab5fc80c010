/*
 * Update for a financial task list widget on a UI dashboard. UniqueId is required, and
 * UiListStateId is Optional with a nullable int inside.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeFinancialTaskListUiWidgetUpdate : IModelUpdateContract<UiDashboard>
{
    public Optional<int?> UiListStateId { get; set; }
    public required Guid UniqueId { get; set; }
}
