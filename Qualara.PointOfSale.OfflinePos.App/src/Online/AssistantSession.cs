using Qualara.Insights.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// The interpretation with its money already computed, as the desk's preview shows it.
/// </summary>
public sealed record AssistantProposalView( string Title, string Party, IReadOnlyList<string> Lines, decimal? Total, string? Remark );

/// <summary>The desk's outcome for a created proposal.</summary>
public sealed record AssistantCreated( AssistantCreateResultKind Kind, int Id );
