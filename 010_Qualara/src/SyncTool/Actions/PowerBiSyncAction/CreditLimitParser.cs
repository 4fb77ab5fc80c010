using System;
using System.Globalization;
using System.Linq;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

internal static class CreditLimitParser
{
	/// <summary>
	/// Returns true with a null value for blank text or a bare currency suffix. Returns false only
	/// when the cleaned text does not parse. The sign is always dropped.
	/// </summary>
	public static bool TryParse(string raw, out decimal? value)
	{
		value = null;

		if (string.IsNullOrWhiteSpace(raw))
			return true;

		// All whitespace is removed, so "100 000 kr." becomes "100000".
		var text = new string(raw.Where(it => !char.IsWhiteSpace(it)).ToArray());
		if (text.EndsWith("kr.", StringComparison.OrdinalIgnoreCase))
			text = text[..^3];
		else if (text.EndsWith("kr", StringComparison.OrdinalIgnoreCase))
			text = text[..^2];
		if (text.Length == 0)
			return true;

		var lastDot = text.LastIndexOf('.');
		var lastComma = text.LastIndexOf(',');

		char? decimalSeparator;
		// When both separators appear, the one that comes last is the decimal separator:
		// "1.234,50" gives 1234.50.
		if (lastDot >= 0 && lastComma >= 0)
			decimalSeparator = lastDot > lastComma ? '.' : ',';
		else if (lastDot >= 0)
			decimalSeparator = IsThousandsOnly(text, '.') ? null : '.';
		else if (lastComma >= 0)
			decimalSeparator = IsThousandsOnly(text, ',') ? null : ',';
		else
			decimalSeparator = null;

		// With no decimal separator, both characters are stripped, so "1.000.000" gives 1000000.
		var thousandsSeparator = decimalSeparator is '.' ? ',' : '.';
		var normalized = text.Replace(thousandsSeparator.ToString(), "");
		if (decimalSeparator is null)
			normalized = normalized.Replace(",", "").Replace(".", "");
		else
			normalized = normalized.Replace(decimalSeparator.Value, '.');

		if (!decimal.TryParse(normalized, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var parsed))
			return false;

		value = Math.Abs(parsed);
		return true;
	}

	/// <summary>
	/// "100.000" and "1,000,000" are recognised as thousands groupings
	/// rather than decimal amounts - a single separator counts as grouping
	/// when exactly three digits follow it and one to three precede it;
	/// more than one separator always counts as grouping.
	/// </summary>
	private static bool IsThousandsOnly(string text, char separator)
	{
		// "1.5" has a two-part split with one digit after the separator, so it is read as a
		// decimal. "1.500" counts as thousands and gives 1500.
		var parts = text.TrimStart('-').Split(separator);
		if (parts.Length <= 2)
			return parts.Length == 2 && parts[1].Length == 3 && parts[0].Length is >= 1 and <= 3;
		return true;
	}
}
