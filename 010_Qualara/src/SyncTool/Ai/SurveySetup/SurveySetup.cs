/*
 * Immutable records that together describe a survey setup: a set of fields, some with choice
 * options, and survey types whose questions and optional grid layout refer to those fields by
 * system name. Members marked required must be set when an instance is created, and unset lists
 * start empty rather than null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Data.SqlClient;
using Qualara.Core.Config;

namespace Qualara.SyncTool.Ai.SurveySetup;

public sealed record SurveySetupDefinition
{
    public IReadOnlyList<SurveyFieldDefinition> Fields { get; init; } = new List<SurveyFieldDefinition>();
    public IReadOnlyList<SurveyTypeDefinition> SurveyTypes { get; init; } = new List<SurveyTypeDefinition>();
}

public sealed record SurveyFieldDefinition
{
    public required string SystemName { get; init; }
    public required string DisplayName { get; init; }
    public required string FieldType { get; init; }
    /// <summary>
    /// Nullable, so a field may carry no option list at all.
    /// </summary>
    public IReadOnlyList<SurveyOptionDefinition>? Options { get; init; }
}

public sealed record SurveyOptionDefinition
{
    public required string SystemName { get; init; }
    public required string DisplayName { get; init; }
}

public sealed record SurveyTypeDefinition
{
    public required string SystemName { get; init; }
    public required string DisplayName { get; init; }
    /// <summary>
    /// Printing counts as supported unless a value of false is given.
    /// </summary>
    public bool IsPrintingSupported { get; init; } = true;
    public IReadOnlyList<SurveyQuestionDefinition> Questions { get; init; } = new List<SurveyQuestionDefinition>();
    public IReadOnlyList<SurveyLayoutItemDefinition>? Layout { get; init; }
}

public sealed record SurveyQuestionDefinition
{
    /// <summary>
    /// Holds the SystemName of a field from the Fields list.
    /// </summary>
    public required string FieldSystemName { get; init; }
    public bool IsMandatory { get; init; }
}

public sealed record SurveyLayoutItemDefinition
{
    public required string Kind { get; init; }
    public string? FieldSystemName { get; init; }
    public string? Text { get; init; }
    public int Column { get; init; }
    public int Row { get; init; }
    /// <summary>
    /// Spans default to 1, so an item with no spans set covers a single cell at its Column and Row.
    /// </summary>
    public int ColumnSpan { get; init; } = 1;
    public int RowSpan { get; init; } = 1;
}
