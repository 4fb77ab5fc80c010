/*
 * Maps requested entity Ids to their Identifier strings in one read query. A request derived from
 * GetEntityIdentifiersRequestBase carries the Ids. GetIdentifiers fetches the matching rows,
 * builds an Id-to-Identifier dictionary, then walks the requested Ids to produce one keyed result
 * per entry.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Contract;
    using Contract.Api.Response.Result;
    using Qualara.Core.App;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Extensions;
    using Qualara.Core.Data.Scope.Extensions;
    using Qualara.Core.Data.Session;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    public abstract class GetEntityIdentifiersRequestBase : Request
    {
        /// <inheritdoc />
        public override void Validate()
        {
            // Requires Ids to be non-empty and to pass the entity Id check.
            Verify.Ensure(this, it => it.Ids)
                  .IsNotNullOrEmpty()
                  .AreEntityIds();
        }

        /// <summary>
        /// Ids of entities.
        /// </summary>
        public required IList<int> Ids { get; init; }
    }

    public class EntityIdentifiersQuery<TEntity>
        where TEntity : class, IDomainEntity, IHaveIdentifier
    {
        private readonly IDbScopeContext _dbScopeContext;

        public EntityIdentifiersQuery(
            IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        /// <summary>
        /// Gets the entity identifiers mapped to entity IDs.
        /// </summary>
        /// <param name="request">Request with the list of entity IDs.</param>
        /// <returns>A list of <see cref="KeyedResult{TKey,TValue}" />.</returns>
        public IList<KeyedResult<int, string>> GetIdentifiers(
            GetEntityIdentifiersRequestBase request)
        {
            using var scope = _dbScopeContext.CreateReadDbScope();

            // ToList pulls only Id and Identifier from the database before the dictionary is built
            // in memory.
            var orderIdToIdentifier = scope
                .Query<TEntity>()
                .Where(s => request.Ids.Contains(s.Id))
                .Select(s => new
                {
                    s.Id,
                    s.Identifier,
                })
                .ToList()
                .ToDictionary(it => it.Id, it => it.Identifier);

            // Output follows request order and keeps duplicates: Ids [5, 9, 5] with only 5 stored
            // give three results, where 9 finds no dictionary entry and goes to SuccessOrNotExists
            // without an identifier.
            return request.Ids.ToList(key => KeyedResult.SuccessOrNotExists(key, orderIdToIdentifier.GetOrDefault(key)));
        }
    }
}
