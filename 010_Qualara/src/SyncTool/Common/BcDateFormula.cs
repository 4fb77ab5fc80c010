using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common;

/// <summary>
/// Date formulas stored with the control bytes <c>1-7</c> in place of their unit codes
/// (<c>C D WD W M Q Y</c>); any other character is stored unchanged. Decodes them back into
/// their written form and reads payment terms from them.
/// </summary>
public static class BcDateFormula
{
	/// <summary>
	/// Indexed by the control byte: byte 1 is "C", byte 7 is "Y"; index 0 is never used because
	/// only bytes 1-7 are looked up.
	/// </summary>
	private static readonly string[] Codes = new string[]
	{
		null, "C", "D", "WD", "W", "M", "Q", "Y"
	};

	/// <summary>
	/// Accepts only a fixed term: optional "CM", then optional "+n" days or weeks, e.g. "CM+14D" or
	/// "2W".
	/// </summary>
	private static readonly Regex Readable = new Regex("^(?<cm>CM)?(?:\\+?(?<n>\\d+)(?<unit>D|W))?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

	/// <summary>
	/// True if <paramref name="value" /> contains encoded date-formula bytes.
	/// </summary>
	public static bool IsEncoded(string value)
	{
		if (!string.IsNullOrEmpty(value) && value.Any((char it) => it >= '\u0001' && it <= '\a'))
		{
			// Encoded only if every other character is a space, sign or ASCII digit, so ordinary
			// text holding a stray control byte is not decoded.
			return value.All((char it) => (it >= '\u0001' && it <= '\a') || it == ' ' || it == '+' || it == '-' || char.IsAsciiDigit(it));
		}
		return false;
	}

	/// <summary>
	/// Replaces the encoded bytes by their written codes. A value that is not encoded is
	/// returned unchanged, <c>null</c> as an empty string.
	/// </summary>
	public static string Decode(string value)
	{
		if (string.IsNullOrEmpty(value) || !IsEncoded(value))
		{
			return value ?? "";
		}
		// Four spare characters leave room for two-letter codes such as "WD".
		StringBuilder stringBuilder = new StringBuilder(value.Length + 4);
		string text = value;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			stringBuilder.Append((c >= '\u0001' && c <= '\a') ? Codes[c] : c.ToString());
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Payment term of a date <c>formula</c>: its fixed offset in days and whether it is the end of the
	/// month (<c>CM</c> prefix, or a bare <c>CM</c>). <c>null</c> for a <c>formula</c> that is not a payment term —
	/// a dynamic one, or an unreadable string. A <c>W</c> unit is worth seven days.
	/// </summary>
	public static (int days, bool isEndOfMonth)? PaymentTerm(string formula)
	{
		string value = Decode(formula).Replace(" ", "");
		if (value.Length == 0)
		{
			// An empty or null formula means payment due at once: zero days, not end of month.
			return (days: 0, isEndOfMonth: false);
		}
		Match match = Readable.Match(value);
		if (match == null || !match.Success)
		{
			return null;
		}
		bool value2 = match.Groups["cm"].Success;
		if (!match.Groups["n"].Success)
		{
			// A bare "CM" is end of month with no offset; an empty match here is not a term.
			return value2 ? (days: 0, isEndOfMonth: true) : null;
		}
		int num = int.Parse(match.Groups["n"].Value, CultureInfo.InvariantCulture);
		// Example: "CM+2W" gives 14 days at end of month; "30D" gives 30 days. A digit run too
		// large for int makes int.Parse throw.
		return (days: ((match.Groups["unit"].Value.ToUpperInvariant() == "W") ? (num * 7) : num), isEndOfMonth: value2);
	}
}
