/*
 * Answers queries for domain entities with a list, a keyed list that pairs each entity with an
 * integer key, or a single entity.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.ServiceImpl.Requests.Queries;
using System.Collections.Generic;

namespace Qualara.Core.ServiceImpl.Requests
{
    public interface IRequestHandler<T> where T : class, IDomainEntity
    {
        IList<T> GetList(ListQuery<T> query);

        IList<KeyedResult<int, T>> GetKeyedList(KeyedListQuery<T> query);

        T GetEntity(SingleQuery<T> query);
    }
}
