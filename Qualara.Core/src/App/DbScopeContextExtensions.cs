/*
 * Helpers that run a single query or save through a short-lived database scope from an
 * IDbScopeContext. Each read helper opens a read scope, applies the caller's filter or include
 * delegate to the entity query, and materializes the result inside the using block. The scope is
 * then disposed on return, so callers never receive a query that still needs the disposed scope.
 * The one write helper saves inside a transaction opened on a write scope.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;
using Qualara.Core.Exceptions;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Data.Scope.Extensions;
using System;
using System.Collections.Generic;

namespace Qualara.Core.App
{
    public static class DbScopeContextExtensions
    {
        /// <summary>
        /// The filter must be non-null. It receives the unfiltered query once, and its result is
        /// listed in full.
        /// </summary>
        public static IList<TEntity> GetList<TEntity>(this IDbScopeContext context, Func<IQuery<TEntity>, IQuery<TEntity>> filter) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateReadDbScope())
            {
                return filter(scope.Query<TEntity>()).ToList();
            }
        }

        /// <summary>
        /// The include is applied after the filter, so it shapes the already filtered query. A null
        /// include leaves the query as it is.
        /// </summary>
        public static TEntity GetFirstOrDefault<TEntity>(this IDbScopeContext context, Func<IQuery<TEntity>, IQuery<TEntity>> filter, Func<IQuery<TEntity>, IQuery<TEntity>> customInclude = null) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateReadDbScope())
            {
                var query = filter(scope.Query<TEntity>());
                if (customInclude != null)
                {
                    query = customInclude(query);
                }

                return query.FirstOrDefault();
            }
        }

        /// <summary>
        /// The await happens inside the using block, so the scope stays open until the query
        /// finishes. Returning the task without awaiting would dispose the scope first.
        /// </summary>
        public static async Task<TEntity> GetFirstOrDefaultByIdAsync<TEntity>(this IDbScopeContext context, int id, Func<IQuery<TEntity>, IQuery<TEntity>> customInclude = null) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateReadDbScope())
            {
                var query = scope.Query<TEntity>();
                if (customInclude != null)
                {
                    query = customInclude(query);
                }

                return await query.FirstOrDefaultAsync(it => it.Id == id);
            }
        }

        /// <summary>
        /// The id lookup and the not-found handling are both delegated to the query's
        /// FirstOrThrowNotExists.
        /// </summary>
        public static TEntity FirstOrThrowNotExists<TEntity>(this IDbScopeContext context, int id, Func<IQuery<TEntity>, IQuery<TEntity>> customInclude = null) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateReadDbScope())
            {
                var query = scope.Query<TEntity>();
                if (customInclude != null)
                {
                    query = customInclude(query);
                }

                return query.FirstOrThrowNotExists(id);
            }
        }

        /// <summary>
        /// As in the other async helper, awaiting inside the using block keeps the scope alive
        /// until the lookup completes.
        /// </summary>
        public static async Task<TEntity> FirstOrThrowNotExistsAsync<TEntity>(this IDbScopeContext context, int id, Func<IQuery<TEntity>, IQuery<TEntity>> customInclude = null) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateReadDbScope())
            {
                var query = scope.Query<TEntity>();
                if (customInclude != null)
                {
                    query = customInclude(query);
                }

                return await query.FirstOrThrowNotExistsAsync(id);
            }
        }

        public static bool Any<TEntity>(this IDbScopeContext context, Func<IQuery<TEntity>, IQuery<TEntity>> filter) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateReadDbScope())
            {
                return filter(scope.Query<TEntity>()).Any();
            }
        }

        /// <summary>
        /// Success is called only after SaveMany returns. If saving throws, the transaction is
        /// disposed without Success ever being called.
        /// </summary>
        public static void SaveMany<TEntity>(this IDbScopeContext context, IList<TEntity> entities) where TEntity : class, IDomainEntity
        {
            using (var scope = context.CreateWriteDbScope())
            {
                using (var transaction = scope.BeginTransaction())
                {
                    scope.SaveMany(entities);
                    transaction.Success();
                }
            }
        }
    }
}
