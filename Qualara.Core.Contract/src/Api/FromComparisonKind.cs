/*
 * Says whether a lower bound is inclusive (GreaterOrEqual) or exclusive (Greater).
 */
namespace Qualara.Core.Contract.Api;

public enum FromComparisonKind
{
    GreaterOrEqual = 1,
    Greater = 2,
}
