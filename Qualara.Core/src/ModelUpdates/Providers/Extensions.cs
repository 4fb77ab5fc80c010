namespace Qualara.Core.ModelUpdates.Providers
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using Contract;
    using Contract.Api.Response.Exceptions;
    using Contract.Api.Response.Result;
    using Qualara.Core.Data.Session;

    public static class Extensions
    {
        /// <summary>
        /// Tries the get.
        /// </summary>
        /// <typeparam name="T">Entity type.</typeparam>
        /// <param name="provider">The provider.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="customInclude">Custom operations to perform on the query.</param>
        /// <returns>T.</returns>
        public static T GetOrDefault<T>(this IEntityByIdProvider<T> provider, int id, Func<IQuery<T>, IQuery<T>> customInclude = null)
            where T : class, IDomainEntity
        {
            // A missing entity gives null rather than an exception, which suits optional lookups.
            if (provider.TryGet(id, out var result, customInclude))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Gets the specified provider.
        /// </summary>
        /// <typeparam name="T">Entity type.</typeparam>
        /// <param name="provider">The provider.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="customInclude">Custom operations to perform on the query. Use this for heavily nested properties like <c>.Include(it => it.Lot.State.Lots.Select(</c></param>
        /// <returns>T.</returns>
        /// <exception cref="EntityNotExistsException"><paramref name="id" /> does not exist.</exception>
        public static T Get<T>(this IEntityByIdProvider<T> provider, int id, Func<IQuery<T>, IQuery<T>> customInclude = null)
            where T : class, IDomainEntity
        {
            // Same lookup as GetOrDefault, but a missing ID throws EntityNotExistsException
            // carrying the ID and entity type.
            if (provider.TryGet(id, out var result, customInclude))
            {
                return result;
            }

            throw new EntityNotExistsException(id, typeof(T));
        }

        public static GetResult<T> GetGetResult<T>(
            this IEntityByIdProvider<T> provider,
            int id,
            Func<IQuery<T>, IQuery<T>> customInclude = null)
            where T : class, IDomainEntity
        {
            // A missing entity reaches ToGetResult as null; this goes through GetOrDefault, so it
            // does not throw for a missing ID.
            return provider.GetOrDefault(id, customInclude).ToGetResult();
        }
    }
}
