/*
 * Loads an entity that has a system name by that name, with an optional function that adjusts the
 * query.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;
using System;

namespace Qualara.Core.ModelUpdates.Providers
{
    public interface IEntityBySystemNameProvider<T> where T : class, IDomainEntity, IHaveSystemName
    {
        T Get(
            string systemName,
            Func<IQuery<T>, IQuery<T>> customInclude = null);
    }
}
