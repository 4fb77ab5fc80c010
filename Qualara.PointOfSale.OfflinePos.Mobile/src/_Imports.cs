using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.Mobile;

/// <summary>Verdrahtung für die Ansichten: Fehlerleiste (gemeinsame Komponente) und Texte.</summary>
public class _Imports
{
	/// <summary>
	/// Set by injection, so default! only silences the null warning until then.
	/// </summary>
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Texts T { get; set; } = default!;
}
