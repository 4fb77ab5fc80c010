/*
 * Injects the shared error reporter and localized texts into private properties set by the
 * component container.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App;

public class _Imports
{
	[Inject] UiErrors Errors { get; set; } = default!;
	[Inject] Texts T { get; set; } = default!;
}
