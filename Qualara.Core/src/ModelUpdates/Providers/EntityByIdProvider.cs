/*
 * Loads a single entity of type T by its integer Id from a read scope, optionally shaping the
 * query with a caller-supplied include function. TryGet and GetAsync both time themselves through
 * the log, open their own read scope and build the same query through GetQuery. TryGet reports
 * absence through its bool result, while GetAsync hands the not-found case to
 * FirstOrThrowNotExistsAsync.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Contract;
    using Qualara.Core.App;
    using Qualara.Core.Contract.Api.Response.Exceptions;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Data.Scope;
    using Qualara.Core.Data.Session;
    using Qualara.Core.Logging.Performance;
    using Qualara.Core.Validation.Guards;

    /// <inheritdoc />
    public class EntityByIdProvider<T> : IEntityByIdProvider<T>
        where T : class, IDomainEntity
    {
        private readonly IDbScopeContext _context;
        private readonly ILog<EntityByIdProvider<T>> _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityByIdProvider{T}" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="log">The log.</param>
        public EntityByIdProvider(IDbScopeContext context, ILog<EntityByIdProvider<T>> log)
        {
            _context = context;
            _log = log;
        }

        /// <inheritdoc />
        public bool TryGet(int id, out T result, Func<IQuery<T>, IQuery<T>> customInclude = null)
        {
            // The returned disposable is held until the method ends, so the logged time covers
            // scope creation and the query.
            using var _ = _log.LogElapsedTimeWithoutStart($"Try get {typeof(T).Name} by ID {id}");

            using var scope = _context.CreateReadDbScope();
            var query = GetQuery(customInclude, scope);

            // The query runs here while the scope is still open; when no row matches id, result is
            // null and the method returns false.
            result = query.FirstOrDefault(x => x.Id == id);

            return result != null;
        }

        private static IQuery<T> GetQuery(Func<IQuery<T>, IQuery<T>> customInclude, IReadDbSessionScope scope)
        {
            var query = scope.GetRepository<T>().Query();

            if (customInclude != null)
            {
                query = query.IncludeFrom(customInclude);
            }

            return query;
        }

        /// <inheritdoc />
        public async Task<T> GetAsync(int id, Func<IQuery<T>, IQuery<T>> customInclude = null)
        {
            using var _ = _log.LogElapsedTimeWithoutStart($"GetAsync {typeof(T).Name} by ID {id}");

            using var scope = _context.CreateReadDbScope();
            var query = GetQuery(customInclude, scope);

            // Awaiting inside the using block keeps the scope open until the query completes;
            // returning the task directly would dispose the scope first.
            return await query.FirstOrThrowNotExistsAsync(id);
        }
    }
}
