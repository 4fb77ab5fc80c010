/*
 * Finds one entity of type T by its SystemName, loading all includes unless the caller supplies
 * its own include function.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    using System;
    using System.Linq;
    using Qualara.Core.App;
    using Qualara.Core.Contract;
    using Qualara.Core.Data.Session;

    /// <inheritdoc />
    public class SimpleEntityBySystemNameProvider<T> : IEntityBySystemNameProvider<T>
        where T : class, IDomainEntity, IHaveSystemName
    {
        private readonly IDbScopeContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleEntityBySystemNameProvider{T}" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public SimpleEntityBySystemNameProvider(IDbScopeContext context)
        {
            _context = context;
        }

        /// <inheritdoc />
        public T Get(string systemName, Func<IQuery<T>, IQuery<T>> customInclude = null)
        {
            // Null, empty or whitespace names are rejected up front with an
            // InvalidOperationException carrying the parameter name.
            if (string.IsNullOrWhiteSpace(systemName))
            {
                throw new InvalidOperationException(nameof(systemName));
            }

            using var scope = _context.CreateReadDbScope();

            var query = scope.GetRepository<T>().Query();

            // A supplied customInclude replaces IncludeAll rather than adding to it.
            query = customInclude == null
                ? query.IncludeAll()
                : query.IncludeFrom(customInclude);

            // Returns null when no entity has this name; the query runs before the scope is
            // disposed.
            return query.FirstOrDefault(x => x.SystemName == systemName);
        }
    }
}
