/*
 * Loads entities for a list of ids, synchronously or asynchronously, each form returning a
 * read-only list.
 */
using Qualara.Core.Contract;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Core.ModelUpdates.Providers
{
    public interface ILiteEntityListByIdsProvider<T> where T : class, IDomainEntity
    {
        IReadOnlyList<T> Get(IList<int> ids);

        Task<IReadOnlyList<T>> GetAsync(IList<int> ids);
    }
}
