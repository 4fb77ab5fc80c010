using System.Globalization;
using Qualara.SyncTool.Actions.ProductsImportAction;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>How source values are written to extract files and shown: culture-invariant text, BC's empty date as blank.</summary>
public static class SourceValues
{
    /// <summary>BC stores an empty date as 1753-01-01.</summary>
    private static readonly DateTime BcEmptyDate = new(1753, 1, 1);

    /// <summary>
    /// The value as text: an option field's code as its name, numbers with '.' and no trailing zeros, dates as
    /// yyyy-MM-dd (with the time when it is not midnight), BC's empty date and binary data as blank.
    /// </summary>
    public static string Format(object? value, IReadOnlyList<OptionValue>? options) => value switch
    {
        null or DBNull => "",
        int code when options is { Count: > 0 } => BcOptionCatalog.Decode(options, code),
        byte code when options is { Count: > 0 } => BcOptionCatalog.Decode(options, code),
        short code when options is { Count: > 0 } => BcOptionCatalog.Decode(options, code),
        DateTime date when date.Date <= BcEmptyDate => "",
        DateTime date => date.TimeOfDay == TimeSpan.Zero
            ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
            : date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        DateTimeOffset date => Format(date.DateTime, options),
        decimal number => number.ToString("0.############################", CultureInfo.InvariantCulture),
        double number => number.ToString("R", CultureInfo.InvariantCulture),
        float number => number.ToString("R", CultureInfo.InvariantCulture),
        bool flag => flag ? "true" : "false",
        byte[] => "",
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString() ?? "",
    };

    /// <summary>A source key as a Sapera identifier: upper case, with the characters identifiers may not hold replaced.</summary>
    public static string SaperaIdentifier(string? value) =>
        string.IsNullOrEmpty(value) ? value ?? "" : value.Trim().ToUpperInvariant().FixNotValidIdentifierChars();
}
