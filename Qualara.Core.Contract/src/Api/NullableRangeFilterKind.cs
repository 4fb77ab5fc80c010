/*
 * Chooses between filtering by a value range and filtering by whether the value is null.
 */
namespace Qualara.Core.Contract.Api;

public enum NullableRangeFilterKind
{
    Range = 1,
    IsNull = 2,
    IsNotNull = 3,
}
