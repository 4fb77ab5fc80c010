/*
 * Chooses between filtering text by a pattern and filtering by whether a value is present.
 */
namespace Qualara.Core.Contract.Api;

public enum StringFilterKind
{
    Pattern = 1,
    HasNoValue = 2,
    HasValue = 3,
}
