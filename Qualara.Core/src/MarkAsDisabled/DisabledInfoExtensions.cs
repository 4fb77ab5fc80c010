/*
 * Disabled-state helpers that mirror the delete helpers: a model is disabled when DisabledInfo.At
 * holds a value. IQueryable and IQuery overloads filter for disabled or not-disabled entities, and
 * IsDisabled checks a single instance.
 */
using System.Linq;
using Qualara.Core.Data.Session;

namespace Qualara.Core.MarkAsDisabled
{
    public static class DisabledInfoExtensions
    {
        public static bool IsDisabled<TModel>(this TModel model) where TModel : IMarkableAsDisabled =>
            model.DisabledInfo.At.HasValue;

        public static IQueryable<TEntity> WhereIsNotDisabled<TEntity>(this IQueryable<TEntity> query)
            where TEntity : class, IMarkableAsDisabled =>
            query.Where(e => !e.DisabledInfo.At.HasValue);

        /// <summary>
        /// Unlike the delete counterpart, the IQuery overloads here require only
        /// IMarkableAsDisabled and not IDomainEntity.
        /// </summary>
        public static IQuery<TEntity> WhereIsNotDisabled<TEntity>(this IQuery<TEntity> query)
            where TEntity : class, IMarkableAsDisabled =>
            query.Where(e => !e.DisabledInfo.At.HasValue);

        public static IQueryable<TEntity> WhereIsDisabled<TEntity>(this IQueryable<TEntity> query)
            where TEntity : class, IMarkableAsDisabled =>
            query.Where(e => e.DisabledInfo.At.HasValue);

        public static IQuery<TEntity> WhereIsDisabled<TEntity>(this IQuery<TEntity> query)
            where TEntity : class, IMarkableAsDisabled =>
            query.Where(e => e.DisabledInfo.At.HasValue);
    }
}
