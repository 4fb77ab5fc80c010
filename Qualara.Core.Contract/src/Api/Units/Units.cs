/*
 * Weight and length units; Kg and Meters are the zero defaults.
 */
namespace Qualara.Core.Contract.Api.Units;

public enum WeightUnit
{
    Kg,
    Gram
}

public enum LengthUnit
{
    Meters,
    Centimeters,
    Millimeters
}
