/*
 * Treats an entity as scrambled exactly when ScrambleInfo.At has a value, both for a loaded entity
 * and as a query filter.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Scrambler
{
    public static class ScrambleInfoExtensions
    {
        public static bool IsScrambled<TEntity>(this TEntity entity) where TEntity : IScramblable
        {
            return entity.ScrambleInfo.At.HasValue;
        }

        public static IQuery<TEntity> WhereIsNotScrambled<TEntity>(this IQuery<TEntity> query)
            where TEntity : class, IScramblable, IDomainEntity
        {
            // Uses the same At test as IsScrambled, so the filter and the in-memory check agree.
            return query.Where(e => !e.ScrambleInfo.At.HasValue);
        }
    }
}
