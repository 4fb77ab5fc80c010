/*
 * Exposes a sort direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Core.SortSettings
{
    public interface IHaveSortDirection
    {
        SortDirection SortDirection { get; }
    }
}
