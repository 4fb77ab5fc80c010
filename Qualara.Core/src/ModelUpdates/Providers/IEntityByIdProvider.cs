/*
 * Loads an entity by id, synchronously in Try form or asynchronously, each with an optional
 * function that reshapes the query, such as adding includes.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;
using System;
using System.Threading.Tasks;

namespace Qualara.Core.ModelUpdates.Providers
{
    public interface IEntityByIdProvider<T> where T : class, IDomainEntity
    {
        bool TryGet(
            int id,
            out T result,
            Func<IQuery<T>, IQuery<T>> customInclude = null);

        Task<T> GetAsync(
            int id,
            Func<IQuery<T>, IQuery<T>> customInclude = null);
    }
}
