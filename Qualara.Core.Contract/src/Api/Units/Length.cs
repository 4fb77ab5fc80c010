/*
 * Represents a non-negative length as a decimal value tagged with a unit, with a factory for each
 * unit, conversion to centimeters and value equality. The public constructor rejects negative
 * values. Validate repeats that check and also rejects unit values that are not declared. Equality
 * compares unit and value as stored, so 1 meter and 100 centimeters are not equal unless one is
 * first converted with GetInCm.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using ExhaustiveMatching;

namespace Qualara.Core.Contract.Api.Units;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public class Length : IEquatable<Length>
{
    public static Length GetZero() =>
        new(LengthUnit.Meters, 0);

    public static Length Meters(decimal value) =>
        new(LengthUnit.Meters, value);

    public static Length Centimeters(decimal value) =>
        new(LengthUnit.Centimeters, value);

    public static Length Millimeters(decimal value) =>
        new(LengthUnit.Millimeters, value);

    /// <summary>
    /// Yields zero meters, the same state as GetZero.
    /// </summary>
    private Length()
    {
        Unit = LengthUnit.Meters;
        Value = 0;
    }

    public Length(LengthUnit unit, decimal value)
    {
        if (value < 0)
        {
            var message = $"Could not create {nameof(Length)} instance with negative value {value}";

            throw new ArgumentException(message);
        }

        Unit = unit;
        Value = value;
    }

    public LengthUnit Unit { get; private set; }

    public decimal Value { get; private set; }

    /// <summary>
    /// Decimal math keeps the result exact: 1.5 m gives 150 cm and 25 mm gives 2.5 cm. A length
    /// already in centimeters comes back as the same instance, and an unlisted unit throws through
    /// ExhaustiveMatch.
    /// </summary>
    public Length GetInCm() =>
        Unit switch
        {
            LengthUnit.Meters => Centimeters(Value * 100),
            LengthUnit.Centimeters => this,
            LengthUnit.Millimeters => Centimeters(Value / 10),
            _ => throw ExhaustiveMatch.Failed(Unit)
        };

    public void Validate()
    {
        if (Value < 0)
        {
            throw new ArgumentException("Value should be greater than zero");
        }

        // Enum.IsDefined catches an integer cast to LengthUnit that matches no declared member.
        if (!Enum.IsDefined(typeof(LengthUnit), Unit))
        {
            throw new ArgumentException($"Enum value of type {nameof(LengthUnit)} is out of range ({Value})");
        }
    }

    public override string ToString() => $"{nameof(Unit)}: {Unit}, {nameof(Value)}: {Value}";

    public bool Equals(Length other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Decimal equality ignores trailing zeros, so 1.0 and 1.00 in the same unit are equal.
        return Unit == other.Unit && Value == other.Value;
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((Length)obj);
    }

    /// <summary>
    /// Equal decimals such as 1.0 and 1.00 hash alike, so the hash stays consistent with Equals.
    /// </summary>
    public override int GetHashCode() => ((int)Unit * 397) ^ Value.GetHashCode();
}
