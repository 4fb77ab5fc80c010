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
    None,
    Any,
    IsEmpty,
    IsNotEmpty,
    Range,
}
