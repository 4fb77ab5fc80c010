/*
 * Packs an RGBA color into one int, with red in the top byte and alpha in the lowest, and exposes
 * each channel as a byte view of that int. Brush wraps a Color built from such an int, and AColor
 * offers conversion helpers. Color also parses hex strings and compares and hashes by the packed
 * value. Setting any channel rebuilds the whole value from the other three current channels.
 */
using System.Globalization;
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.Color;

[PublicModel]
public class Brush
{
    public required Color Color { get; init; }

    public static Brush Create(int color) => new()
    {
        Color = AColor.FromInt(color)
    };
}

public static class AColor
{
    public static Color FromRgba(byte red, byte green, byte blue, byte alpha)
    {
        return new Color(red, green, blue, alpha);
    }

    /// <summary>
    /// Example: 0x11223344 gives red 0x11, green 0x22, blue 0x33 and alpha 0x44, since each byte
    /// cast keeps only the low eight bits of the shifted value.
    /// </summary>
    public static Color FromInt(int colorValue)
    {
        return new Color(
            (byte) (colorValue >> 24),
            (byte) (colorValue >> 16),
            (byte) (colorValue >> 8),
            (byte) colorValue);
    }

    /// <summary>
    /// Inverse of FromInt. A red of 128 or more lands in the sign bit, so the result is negative,
    /// e.g. red 0xFF gives a value below zero.
    /// </summary>
    public static int ToInt(this Color color)
    {
        return (color.Red << 24) |
               (color.Green << 16) |
               (color.Blue << 8) |
               color.Alpha;
    }
}

[PublicModel]
public class Color : IEquatable<Color>
{
    public static readonly Color Empty = new(0, 0, 0, 0);
    public static readonly Color White = new(255, 255, 255, 100);

    /// <summary>
    /// Leaves Value at 0, so every channel reads 0.
    /// </summary>
    public Color()
    {
        
    }

    public Color(int colorValue)
    {
        Value = colorValue;
    }

    public Color(byte red, byte green, byte blue, byte alpha)
    {
        Value = ToInt(red, green, blue, alpha);
    }

    /// <summary>
    /// Value is kept out of JSON, so a color travels as its four channel properties, and each
    /// channel setter rebuilds Value as it is read back in.
    /// </summary>
    [JsonIgnore]
    public int Value { get; private set; }

    public byte Red
    {
        get => GetByte(24);
        set => Value = ToInt(value, Green, Blue, Alpha);
    }

    public byte Green
    {
        get => GetByte(16);
        set => Value = ToInt(Red, value, Blue, Alpha);
    }

    public byte Blue
    {
        get => GetByte(8);
        set => Value = ToInt(Red, Green, value, Alpha);
    }

    public byte Alpha
    {
        get => GetByte(0);
        set => Value = ToInt(Red, Green, Blue, value);
    }

    /// <summary>
    /// Accepts an optional leading '#' and 3, 4, 6 or 8 hex digits. For example, "#0F8" expands to
    /// "00FF88FF": each short digit is doubled, and a missing alpha becomes FF. Null, blank, other
    /// lengths or non-hex text throw ArgumentException.
    /// </summary>
    public static Color FromHex(string hex)
    {
        string? canonical = Canonicalize(hex);
        if (canonical == null || !int.TryParse(canonical, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int colorValue))
        {
            throw new ArgumentException("Invalid color: '" + (hex ?? "NULL") + "'", nameof(hex));
        }

        return new Color(colorValue);
    }

    private static string? Canonicalize(string hex)
    {
        if (string.IsNullOrWhiteSpace(hex))
            return null;

        hex = hex.StartsWith("#") ? hex.Substring(1) : hex;

        // RRGGBBAA
        if (hex.Length == 8)
            return hex;

        // RRGGBB
        if (hex.Length == 6)
            return hex + "FF";

        if (hex.Length != 3 && hex.Length != 4)
            return null;

        // R, G, B with optional A
        string r = hex[0].ToString();
        string g = hex[1].ToString();
        string b = hex[2].ToString();
        string a = hex.Length == 4 ? hex[3].ToString() : "F";

        return r + r + g + g + b + b + a + a;
    }

    /// <summary>
    /// Shifting the signed Value right copies the sign bit, but the 0xff mask drops it, so red
    /// reads correctly when it is 128 or more.
    /// </summary>
    private byte GetByte(int rightShift)
    {
        return (byte)((Value >> rightShift) & 0xff);
    }

    private static int ToInt(byte red, byte green, byte blue, byte alpha)
    {
        return (red << 24) | (green << 16) | (blue << 8) | alpha;
    }

    public bool Equals(Color other)
    {
        if (other is null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        return Value == other.Value;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        if (obj.GetType() != GetType())
            return false;

        return Equals((Color) obj);
    }

    /// <summary>
    /// Hashing by the packed value matches Equals, which also compares only Value.
    /// </summary>
    public override int GetHashCode() => Value;

    /// <summary>
    /// Calls the static object.Equals, which settles same-reference and null cases before it
    /// reaches the overridden Equals.
    /// </summary>
    public static bool operator ==(Color lhs, Color? rhs) => Equals(lhs, rhs);

    public static bool operator !=(Color lhs, Color? rhs) => !(lhs == rhs);
}
