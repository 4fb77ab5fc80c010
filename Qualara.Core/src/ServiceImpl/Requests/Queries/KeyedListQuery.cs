/*
 * A list query that also exposes the requested ids as Keys, with fluent setters that change this
 * instance and return it for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Data.Session;

namespace Qualara.Core.ServiceImpl.Requests.Queries
{
    public class KeyedListQuery<T> : ListQuery<T> where T : class, IDomainEntity
    {
        /// <summary>
        /// Exposes the same id list passed to the constructor; it is null when no ids were given.
        /// </summary>
        public IList<int> Keys => _ids;

        public KeyedListQuery(IList<int> ids, IList<int> idsToExclude)
            : base(ids, idsToExclude)
        {
        }

        public KeyedListQuery<T> WithInclude(Func<IQuery<T>, IQuery<T>> include)
        {
            // Replaces any include set earlier; passing null clears it.
            _customInclude = include;
            return this;
        }

        public KeyedListQuery<T> WithFilter(Func<IQueryable<T>, IQueryable<T>> filter)
        {
            // Filters accumulate in call order, and a null filter is skipped.
            if (filter != null)
            {
                _filters.Add(filter);
            }

            return this;
        }
    }
}
