using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;


/// <summary>
/// Eén mapping-rij: één destination-kolom gevuld vanuit één source-kolom via
/// de gegeven transform-velden.
/// </summary>
/// <param name="DestinationColumn">Destination kolomnaam (bv. <c>ob_barcode</c>).</param>
/// <param name="SourceColumn">Source kolomnaam (bv. <c>soh</c>).</param>
/// <param name="AllowUpdate">Bestaande waarden in de destination mogen overschreven worden.</param>
/// <param name="Prefix">Tekst vóór de source-waarde.</param>
/// <param name="Postfix">Tekst na de source-waarde.</param>
/// <param name="ValueIfNull">Waarde wanneer de source-kolom leeg is.</param>
/// <param name="SkipIfEmptyOrNull">Sla de update over wanneer de source-kolom leeg is.</param>
/// <param name="CSharpExpression">Optionele C#-expressie wanneer de andere velden niet volstaan.</param>
public sealed record MappingProposal(
    string DestinationColumn,
    string SourceColumn,
    bool AllowUpdate = true,
    string? Prefix = null,
    string? Postfix = null,
    string? ValueIfNull = null,
    bool SkipIfEmptyOrNull = false,
    string? CSharpExpression = null);

/// <summary>
/// Voorstel voor één workflow-step: de action, het inputbestand met zijn
/// formaat en de mappings naar de dataset.
/// </summary>
/// <param name="ActionName">Action naam (bv. <c>TransformValuesAction</c>).</param>
/// <param name="FilePath">File met de te verwerken gegevens.</param>
/// <param name="FileType">Type van file (bv. <c>Excel</c>).</param>
/// <param name="Delimiter">Velden-separator.</param>
/// <param name="Mappings">De mappings naar de velden in de dataset.</param>
/// <param name="Parameters">Extra parameters van de action; null wanneer er geen nodig zijn.</param>
/// <param name="CharacterSet">Encoding van de file.</param>
/// <param name="StepLabel">Optioneel label van deze workflow step.</param>
public sealed record StepProposal(
    string ActionName,
    string FilePath,
    string FileType,
    string Delimiter,
    bool FirstRowIsHeader,
    IReadOnlyList<MappingProposal> Mappings,
    IReadOnlyDictionary<string, string>? Parameters = null,
    string? CharacterSet = null,
    string? StepLabel = null);

/// <summary>
/// Resultaat van een step-voorstel: een success-flag, een boodschap en
/// eventuele waarschuwingen.
/// </summary>
public sealed record ProposeStepResult(
    bool Ok,
    string Message,
    IReadOnlyList<string> Warnings);
