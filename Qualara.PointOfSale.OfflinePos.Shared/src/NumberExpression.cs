using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.Shared;

/// <summary>
/// A number keyed into a field, which may be a small sum such as "2*12,50" or "(100-15)/2".
/// Each number is Danish with a comma, or with a point: where a comma is present, points group thousands.
/// </summary>
public static class NumberExpression
{
    /// <summary>The value of the text, or null when it is empty or cannot be read (or divides by zero).</summary>
    public static decimal? Evaluate(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return null;
        var reader = new Reader(text.Replace(" ", ""));
        try
        {
            var value = reader.Sum();
            return reader.AtEnd ? value : null;
        }
        catch (Exception e) when (e is FormatException or DivideByZeroException or OverflowException)
        {
            return null;
        }
    }

    /// <summary>The value as a whole number, or null when it is empty, unreadable or not whole.</summary>
    public static int? EvaluateWhole(string? text) =>
        Evaluate(text) is { } value && value == decimal.Truncate(value) && value >= int.MinValue && value <= int.MaxValue
            ? (int)value
            : null;

    private sealed class Reader(string text)
    {
        private int _at;

        public bool AtEnd => _at == text.Length;

        private bool Take(char c)
        {
            if (_at < text.Length && text[_at] == c)
            {
                _at++;
                return true;
            }
            return false;
        }

        public decimal Sum()
        {
            var value = Product();
            while (true)
            {
                if (Take('+')) value += Product();
                else if (Take('-')) value -= Product();
                else return value;
            }
        }

        private decimal Product()
        {
            var value = Factor();
            while (true)
            {
                if (Take('*')) value *= Factor();
                else if (Take('/')) value /= Factor();
                else return value;
            }
        }

        private decimal Factor()
        {
            if (Take('-')) return -Factor();
            if (Take('+')) return Factor();
            if (Take('('))
            {
                var value = Sum();
                return Take(')') ? value : throw new FormatException();
            }

            var start = _at;
            while (_at < text.Length && (char.IsDigit(text[_at]) || text[_at] is ',' or '.'))
                _at++;
            var number = text[start.._at];
            if (number.Contains(','))
                number = number.Replace(".", "").Replace(',', '.');
            return decimal.Parse(number, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }
    }
}
