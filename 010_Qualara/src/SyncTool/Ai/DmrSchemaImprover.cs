
namespace Qualara.SyncTool.Ai;

/// <summary>
/// Die Änderung des eigenen Schemas. Das Gerüst beobachtet; gestaltet wird nach der Begründung des Modells
/// von <see cref="WorkforceManagementSystemBuilder"/>, nicht nach dem, was das Verzeichnis ohnehin enthält.
/// <para>
/// Hier gibt es deshalb nur Zuordnungen zu einem <em>vorhandenen</em> Arbeitsverzeichnis-Feld. Ein Vorschlag,
/// der keinem entspricht, hat kein Ziel im Schema – aus ihm entstünde ein Attribut auf einer Kennung, die es
/// nicht gibt.
/// </para>
/// </summary>
public sealed record DmrFieldMappingChange(string Attribute, string DmrField);

/// <summary>
/// Eine zusätzliche Greiffläche, die der Analysierer für eine begründete Abteilung unter den Feldern
/// <em>ohne</em> Bezug braucht. PAMDA verbindet eine Abteilung mit dem Arbeitsverzeichnis an genau einer:
/// dem vom Menschen gezogenen Zeiger. Sie wird im Abfrageplan und in der Karteikarte ausgewiesen und in die
/// Aufgaben anderer Abteilungen übernommen. Eine von ihr gelesene Angabe ohne eine solche Greiffläche erreicht
/// nichts davon.
/// </summary>
public sealed record DmrNewField(
    string DmrField,
    IReadOnlyList<string> Templates,
    string? SystemName = null,
    string? DisplayName = null,
    string? Kind = null);
