/*
 * Loads entities of type T by a list of Ids without applying any includes, in sync and async
 * forms. Both methods open a read scope and run the same filter built by GetQuery.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Qualara.Core.App;
    using Qualara.Core.Contract;
    using Qualara.Core.Data.Scope;
    using Qualara.Core.Data.Scope.Extensions;
    using Qualara.Core.Data.Session;

    /// <inheritdoc />
    public class SimpleILiteEntityListByIdsProvider<T> : ILiteEntityListByIdsProvider<T>
        where T : class, IDomainEntity
    {
        private readonly IDbScopeContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleILiteEntityListByIdsProvider{T}" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public SimpleILiteEntityListByIdsProvider(IDbScopeContext context)
        {
            _context = context;
        }

        /// <inheritdoc />
        public IReadOnlyList<T> Get(IList<int> ids)
        {
            using var scope = _context.CreateReadDbScope();

            return GetQuery(scope, ids).ToList();
        }

        /// <inheritdoc />
        public async Task<IReadOnlyList<T>> GetAsync(IList<int> ids)
        {
            using var scope = _context.CreateReadDbScope();

            // Awaiting within the using block keeps the scope alive until the list is fully read.
            return await GetQuery(scope, ids).ToListAsync();
        }

        /// <summary>
        /// Unlike the other list provider, ids is not checked here, so a null or empty list is
        /// passed straight to WhereIdIn.
        /// </summary>
        private static IQuery<T> GetQuery(IReadDbSessionScope scope, IList<int> ids) =>
            scope.Query<T>()
                 .WhereIdIn(it => it.Id, ids);
    }
}
