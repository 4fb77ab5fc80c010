/*
 * Update for an application notes widget on a UI dashboard. UniqueId is required and is the only
 * plain member, while ApplicationNotesKind is wrapped in Optional.
 */
using System.Diagnostics.CodeAnalysis;

using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
public class ChangeApplicationNotesUiWidgetUpdate : IModelUpdateContract<UiDashboard>
{
    public Optional<ApplicationNotesKind> ApplicationNotesKind { get; set; }
    public required Guid UniqueId { get; set; }
}
