/*
 * Chooses between filtering by a given id and filtering by whether the id is null.
 */
namespace Qualara.Core.Contract.Api;

public enum NullableEntityIdFilterKind
{
    FilterById = 1,
    IsNull = 2,
    IsNotNull = 3,
}
