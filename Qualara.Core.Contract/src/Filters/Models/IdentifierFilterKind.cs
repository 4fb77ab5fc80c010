/*
 * Ways to match an identifier; Pattern is the zero default.
 */
namespace Qualara.Core.Contract.Filters.Models;

public enum IdentifierFilterKind
{
    Pattern,
    ExactMatch
}
