/*
 * Returns a read-only list of entities for a list of ids; covariant in T.
 */
using Qualara.Core.Contract;
using System.Collections.Generic;

namespace Qualara.Core.ModelUpdates.Providers
{
    public interface IEntityListByIdsProvider<out T> where T : class, IDomainEntity
    {
        IReadOnlyList<T> Get(IList<int> ids);
    }
}
