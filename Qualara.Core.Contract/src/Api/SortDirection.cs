/*
 * Sort order; values start at 1, so the value 0 matches no member.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel]
public enum SortDirection
{
    Ascending = 1,
    Descending = 2,
}
