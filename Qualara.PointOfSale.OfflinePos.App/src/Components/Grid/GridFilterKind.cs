namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>How a grid column is filtered: not at all, by text, by chosen options, by a range, or yes/no.</summary>
public enum GridFilterKind
{
    None,
    Text,
    Options,
    DateRange,
    NumberRange,
    YesNo,
}

/// <summary>A column filter's choice about empty cells, or a range.</summary>
public enum GridEmptyFilter
{
    /// <summary>No emptiness choice: the range applies. A new filter starts here.</summary>
    Range,
    IsEmpty,
    IsNotEmpty,
    /// <summary>The same value as <see cref="Range"/>, under the first commit's other names for it.</summary>
    None = Range,
    Any = Range,
}
