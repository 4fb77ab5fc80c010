/*
 * Represents a non-negative weight as a decimal value tagged with kilograms or grams, with
 * factories, conversion through kilograms and value equality. The public constructor rejects
 * negative values. Validate checks that again and also requires the unit to be a declared
 * WeightUnit. Equality uses value and unit as stored, so 1 kg and 1000 g differ until one of them
 * is converted with GetConverted.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;
using ExhaustiveMatching;

namespace Qualara.Core.Contract.Api.Units;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public class Weight : IEquatable<Weight>
{
    public static Weight GetZero() =>
        new(WeightUnit.Kg, 0);

    public static Weight Kg(decimal value) =>
        new(WeightUnit.Kg, value);

    public static Weight Gram(decimal value) =>
        new(WeightUnit.Gram, value);

    /// <summary>
    /// Yields zero kilograms, the same state as GetZero.
    /// </summary>
    private Weight()
    {
        Unit = WeightUnit.Kg;
        Value = 0;
    }

    public Weight(WeightUnit unit, decimal value)
    {
        if (value < 0)
        {
            var message = $"Could not create {nameof(Weight)} instance with negative value {value}";

            throw new ArgumentException(message);
        }

        Value = value;
        Unit = unit;
    }

    public decimal Value { get; private set; }

    public WeightUnit Unit { get; private set; }

    /// <summary>
    /// Grams are divided by 1000, so 2500 g gives 2.5 kg; a weight already in kilograms comes back
    /// as the same instance, and an unlisted unit throws through ExhaustiveMatch.
    /// </summary>
    public Weight GetInKg() =>
        Unit switch
        {
            WeightUnit.Kg => this,
            WeightUnit.Gram => Kg(Value / 1000),
            _ => throw ExhaustiveMatch.Failed(Unit)
        };

    /// <summary>
    /// Converts through kilograms. For 1.2 kg to grams, GetInKg returns the same 1.2, which is
    /// multiplied by 1000 to give 1200 g. For 500 g to kilograms, GetInKg gives 0.5, which is
    /// wrapped again by Kg.
    /// </summary>
    public Weight GetConverted(WeightUnit unit)
    {
        // The same unit returns this instance unchanged and skips the trip through kilograms.
        if (Unit == unit)
        {
            return this;
        }

        var valueInKg = GetInKg().Value;

        return unit switch
        {
            WeightUnit.Kg => Kg(valueInKg),
            WeightUnit.Gram => Gram(valueInKg * 1000),
            _ => throw ExhaustiveMatch.Failed(unit)
        };
    }

    public void Validate()
    {
        if (Value < 0)
        {
            throw new ArgumentException("Value should be greater than zero");
        }

        // Enum.IsDefined catches an integer cast to WeightUnit that matches no declared member.
        if (!Enum.IsDefined(typeof(WeightUnit), Unit))
        {
            throw new ArgumentException($"Enum value of type {nameof(WeightUnit)} is out of range ({Value})");
        }
    }

    public override string ToString() => $"{nameof(Value)}: {Value}, {nameof(Unit)}: {Unit}";

    public bool Equals(Weight other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return Value == other.Value && Unit == other.Unit;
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

        return Equals((Weight)obj);
    }

    /// <summary>
    /// Equal decimals such as 2.0 and 2.00 hash alike, so the hash agrees with Equals.
    /// </summary>
    public override int GetHashCode() => (Value.GetHashCode() * 397) ^ (int)Unit;
}
