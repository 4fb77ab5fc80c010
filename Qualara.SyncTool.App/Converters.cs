using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>The converters of the window markup (by their resource keys) and of the grids built in code.</summary>
public abstract class OneWayConverter : IValueConverter
{
    public abstract object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture);

    public virtual object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}

/// <summary>"Inverse": true ↔ false.</summary>
public sealed class InverseBooleanConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => value is not true;
}

/// <summary>
/// "KeepActiveStep": the step list's selection becomes the active step, but a cleared selection (the active step is a copy
/// outside the list, as while a definition loads) leaves the active step as it is.
/// </summary>
public sealed class KeepActiveStepConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => value;
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => value ?? BindingOperations.DoNothing;
}

/// <summary>"StringNotEmpty": true for a text with characters.</summary>
public sealed class StringNotEmptyToBoolConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => !string.IsNullOrEmpty(value as string);
}

/// <summary>"StringBool": a parameter value such as "true"/"false" as a check box state, and back.</summary>
public sealed class StringBoolConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => bool.TryParse(value as string, out var b) ? b : value as string == "1";

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is true ? "true" : "false";
}

/// <summary>"EnumEquals": whether the value is the enum member the parameter names; a leading "!" negates.</summary>
public sealed class EnumEqualsConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var name = parameter?.ToString() ?? string.Empty;
        var negate = name.StartsWith('!');
        var equal = string.Equals(value?.ToString(), negate ? name[1..] : name, StringComparison.Ordinal);
        return equal != negate;
    }
}

/// <summary>"BoolAnd": true when every value is true.</summary>
public sealed class BoolAndConverter : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        => values.All(v => v is true);
}

/// <summary>"RegExReplaceSummary": the rules a RegEx replace parameter holds, in one line.</summary>
public sealed class RegExReplaceSummaryConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var rules = RegExReplaceAdditionalParameterInfo.GetInstance(value as string ?? string.Empty).ReplaceRegularExpressionMetas;
        return string.Format(Localizer.Instance["RegExReplaceSummaryFormat"], rules.Count,
            string.Join(", ", rules.Select(r => r.ApplyToRegExGroupName).Distinct()));
    }
}

/// <summary>"FieldLabel": the label of a destination column.</summary>
public sealed class FieldLabelConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => FieldLabels.ColumnHeader(value as string);
}

/// <summary>"FieldHelp": the help text of a destination column (its first line; all of it for "tooltip").</summary>
public sealed class FieldHelpConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var help = FieldLabels.HelpFor(value as string);
        return help == null || parameter as string == "tooltip" ? help : help.Split('\n')[0];
    }
}

/// <summary>"RegexError": why a pattern does not parse, or null.</summary>
public sealed class RegexErrorConverter : OneWayConverter
{
    internal static string? Error(string? pattern)
    {
        try
        {
            _ = new Regex(pattern ?? string.Empty);
            return null;
        }
        catch (ArgumentException ex)
        {
            return ex.Message;
        }
    }

    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) => Error(value as string);
}

/// <summary>"RegexValidBorder": a red border for a pattern that does not parse.</summary>
public sealed class RegexValidToBrushConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => RegexErrorConverter.Error(value as string) == null ? Brushes.Transparent : Brushes.Red;
}

/// <summary>"IsLongLogEntry": a log line with more than its first line, or too long to show whole.</summary>
public sealed class IsLongLogEntryConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is string text && (text.Contains('\n') || text.Length > 200);
}

/// <summary>"SeparatorThickness": a line below a parameter that ends a group.</summary>
public sealed class SeparatorThicknessConverter : OneWayConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => new Thickness(0, 0, 0, value is true ? 1 : 0);
}

/// <summary>"ZeroAsBlank": an unset position (0) as an empty cell, and an empty cell back as 0.</summary>
public sealed class ZeroAsBlankConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is 0 ? string.Empty : value?.ToString();

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => int.TryParse(value as string, out var number) ? number : 0;
}

/// <summary>A cell of a <see cref="DataRowView"/> row: the column named by the parameter.</summary>
public sealed class DataRowCellConverter : OneWayConverter
{
    public static readonly DataRowCellConverter Instance = new();

    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is DataRowView row && parameter is string column && row.Row.Table.Columns.Contains(column)
            && row[column] is var cell && cell != DBNull.Value ? cell : null;
}

/// <summary>The result grid's status (New, Changed, Unchanged) in the current language.</summary>
public sealed class DataRowStatusLabelConverter : OneWayConverter
{
    public static readonly DataRowStatusLabelConverter Instance = new();

    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not string status || status.Length == 0)
        {
            return value;
        }

        var key = "ResultStatus" + status;
        var label = Localizer.Instance[key];
        return label == key ? status : label;
    }
}
