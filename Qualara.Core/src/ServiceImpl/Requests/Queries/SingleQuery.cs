/*
 * Wraps a filter expression that selects one entity, with an optional include. Apply uses
 * IncludeAll unless a custom include was set, then returns the first match through FirstOrDefault.
 * The static helpers build filters by Id or SystemName. The OU subclass narrows the query to the
 * given organizational unit ids before delegating to the base Apply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Data.Session;

namespace Qualara.Core.ServiceImpl.Requests.Queries
{
    public class SingleQuery<T> where T : class, IDomainEntity
    {
        private readonly Expression<System.Func<T, bool>> _filter;
        private System.Func<IQuery<T>, IQuery<T>> _include = null;

        public SingleQuery(Expression<System.Func<T, bool>> filter) {
            _filter = filter;
        }

        public SingleQuery<T> WithInclude(System.Func<IQuery<T>, IQuery<T>> include) {
            _include = include;
            return this;
        }
        
        public virtual T Apply(IQuery<T> dbQuery) {
            IQuery<T> query = _include == null ? dbQuery.IncludeAll() : _include(dbQuery);
            return query.FirstOrDefault(_filter);
        }
    }

    public static class SingleQuery {
        public static SingleQuery<T> ById<T>(int id) where T : class, IDomainEntity {
            return new SingleQuery<T>(e => e.Id == id);
        }

        public static SingleQuery<T> BySystemName<T>(string systemName) where T : class, IDomainEntity, IHaveSystemName {
            return new SingleQuery<T>(e => e.SystemName == systemName);
        }
    }

    public class SingleQueryWithOu<T> : SingleQuery<T> where T: class, IDomainEntity, IHaveOrganizationalUnitId
    {
        private readonly IList<int> _organizationalUnitIds;
        
        public SingleQueryWithOu(Expression<System.Func<T, bool>> filter, IList<int> organizationalUnitIds) : base(filter) {
            _organizationalUnitIds = organizationalUnitIds;
        }
        
        public override T Apply(IQuery<T> dbQuery) {
            // Null means no OU restriction. The OU condition is applied before the include and the
            // single-entity filter.
            if (_organizationalUnitIds != null) {
                dbQuery = dbQuery.WhereIdIn(e => e.OrganizationalUnitId, _organizationalUnitIds);
            }

            return base.Apply(dbQuery);
        }
    }
}
