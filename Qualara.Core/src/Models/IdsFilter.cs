/*
 * Represents an Id filter as one of two cases: an include list or an exclude list.
 */
namespace Qualara.Core.Models
{
    using System.Collections.Generic;

    public abstract record IdsFilter
    {
        public record IncludeIdsFilter(IReadOnlyList<int> IncludeIds) : IdsFilter;

        public record ExcludeIdsFilter(IReadOnlyList<int> ExcludeIds) : IdsFilter;
    }
}
