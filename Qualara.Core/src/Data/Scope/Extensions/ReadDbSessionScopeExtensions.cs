/*
 * Shortcuts for read scopes: Query opens a query on the entity's read repository, and
 * FirstOrThrowNotExistsAsync builds on it to fetch by id, leaving the not-found handling to the
 * query's own method.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract;

namespace Qualara.Core.Data.Scope.Extensions
{
    public static class ReadDbSessionScopeExtensions
    {
        public static Session.IQuery<TEntity> Query<TEntity>(this IReadDbSessionScope readScope)
            where TEntity : class, IDomainEntity
            => readScope.GetRepository<TEntity>()
                        .Query();

        public static async Task<TEntity> FirstOrThrowNotExistsAsync<TEntity>(this IReadDbSessionScope readScope,
                                                                              int id)
            where TEntity : class, IDomainEntity
            => await readScope.Query<TEntity>().FirstOrThrowNotExistsAsync(id);
    }
}
