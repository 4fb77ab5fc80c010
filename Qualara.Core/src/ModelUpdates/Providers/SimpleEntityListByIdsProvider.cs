/*
 * Loads all entities of type T whose Id is in a given list, with every include applied.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Qualara.Core.App;
    using Qualara.Core.Contract;
    using Qualara.Core.Data.Session;

    /// <summary>
    /// Provider of entity by ids.
    /// </summary>
    public class SimpleEntityListByIdsProvider<T> : IEntityListByIdsProvider<T>
        where T : class, IDomainEntity
    {
        private readonly IDbScopeContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleEntityListByIdsProvider{T}" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public SimpleEntityListByIdsProvider(IDbScopeContext context)
        {
            _context = context;
        }

        /// <inheritdoc />
        public IReadOnlyList<T> Get(IList<int> ids)
        {
            // A null or empty list throws InvalidOperationException instead of returning an empty
            // result.
            if (ids == null || ids.Count == 0)
            {
                throw new InvalidOperationException(nameof(ids));
            }

            using var scope = _context.CreateReadDbScope();

            // Ids with no stored entity are simply absent, so the list can be shorter than ids;
            // ToList materializes it while the read scope is open.
            return scope
                .GetRepository<T>()
                .Query()
                .IncludeAll()
                .Where(it => ids.Contains(it.Id))
                .ToList();
        }
    }
}
