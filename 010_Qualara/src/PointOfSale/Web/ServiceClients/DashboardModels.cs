/*
 * An update removing a dashboard widget by UniqueId, and widget data that names a report by its
 * system name.
 */
using System;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RemoveUiWidgetUpdate : IModelUpdateContract<UiDashboard>, IModelUpdate
{
	public required Guid UniqueId { get; set; }
}

public class ReportUiWidgetData
{
	public string ReportSystemName { get; set; } = null!;
}
