namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Reports.Web.ServiceClients;

/// <summary>
/// Carries one report-parameter definition fetched from the Reports service
/// so the UI can render the correct widget for each parameter.
/// </summary>
/// <param name="Name">
/// The parameter's name, also the key under which the submitted value is sent back.
/// </param>
/// <param name="Prompt">
/// The human-readable caption.
/// </param>
/// <param name="Kind">
/// The widget shape for this parameter. See <see cref="ReportParameterKind"/>.
/// </param>
/// <param name="IsRequired">
/// Whether the parameter must be supplied.
/// </param>
/// <param name="Choices">
/// The option list (label plus submit value) for dropdown parameters.
/// </param>
/// <param name="Default">
/// The default value of the parameter, if any.
/// </param>
public sealed record ReportParameterInfo(
	string Name,
	string Prompt,
	ReportParameterKind Kind,
	bool IsRequired,
	IReadOnlyList<(string Label, string Value)> Choices,
	string? Default
)
{
	/// <summary>
	/// True for a <c>String</c> parameter whose <c>Name</c> ends with
	/// <c>currentdate</c> (case-insensitive).
	/// </summary>
	public bool IsCurrentDate
		=> Kind is ReportParameterKind.String
			&& Name.EndsWith("currentdate", StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// True when <c>Name</c> ends with <c>ouid</c> (case-insensitive).
	/// </summary>
	public bool IsOrganizationalUnit
		=> Name.EndsWith("ouid", StringComparison.OrdinalIgnoreCase);
}
