using System.Text.Json.Serialization;
using Qualara.Core.Contract.Sales.Models;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Every field is nullable, so any usage figure, the period or the missing-data note may be absent;
/// callers need to handle null rather than treat it as zero.
/// </summary>
public sealed record AssistantUsage(decimal? Own, decimal? Total, string? Period, string? Missing);

/// <summary>
/// Bereinigte Sicht des vom Server zurückgegebenen Auftragsvorschlags:
/// der bereits aufgelöste Auftragstyp und die Navigation/Artikel-Zeilen (ohne
/// das feste ClientOrderDataDTO-(De)Serialisierungs-Eigenschaftsrauschen).
/// </summary>
public sealed record AssistantProposalView(
    int OrderTypeId,
    string OrderTypeName,
    // Komplette Assistenten-Nutzdaten des Workflows (Nutzer→Laptop→Kunde→Artikel→
    // Empfehlung→Kundenwahl): der reine Arbeitsablauf, ohne Fahrzeugtechnik.
    // Feldname/Typ 1:1 zum Server: Qualara.Core.Contract.Sales.Models.AssistantData.
    AssistantData ProposalData,
    string? Error);

/// <summary>Ergebnis des Bestätigungsschritts (Auftrag am Server angelegt).</summary>
public sealed record AssistantCreated(int SalesOrderId, string? Note, string? Error);

/// <summary>
/// Text, proposal, confirmation and error are all optional and independent, so one answer can carry
/// several of them at once or none at all.
/// </summary>
public sealed record AssistantAnswer(
    string? Text,
    AssistantProposalView? Proposal,
    AssistantCreated? Created,
    string? Error);
