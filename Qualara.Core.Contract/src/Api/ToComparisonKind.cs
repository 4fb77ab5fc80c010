/*
 * Says whether an upper bound is inclusive (LessOrEqual) or exclusive (Less).
 */
namespace Qualara.Core.Contract.Api;

public enum ToComparisonKind
{
    LessOrEqual = 1,
    Less = 2,
}
