/*
 * Two immutable records hold assistant usage figures and an assistant answer.
 */
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record AssistantUsage(decimal? Own, decimal? Total, string? Period, string? Missing);

/// <summary>
/// Every member is nullable, so any of them may be absent.
/// </summary>
public sealed record AssistantAnswer(
    string? Text,
    AssistantProposalView? Proposal,
    AssistantCreated? Created,
    string? Error);
