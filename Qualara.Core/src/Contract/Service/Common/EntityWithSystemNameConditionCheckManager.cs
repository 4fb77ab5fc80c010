/*
 * Answers system-name questions for one entity type by querying its repository inside a read scope
 * that each method opens and disposes on its own.
 */
namespace Qualara.Core.Contract.Service.Common
{
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Response;
    using global::System;
    using global::System.Linq;
    using Qualara.Core.App;

    internal class EntityWithSystemNameConditionCheckManager<TEntity> : IEntityWithSystemNameConditionCheckManager<TEntity> where TEntity : class, IDomainEntity, IHaveSystemName
    {
        private readonly DbScopeContext _dbScopeContext;

        public EntityWithSystemNameConditionCheckManager(DbScopeContext dbScopeContext) => _dbScopeContext = dbScopeContext;

        public Response<bool> CheckCondition(string systemName, Func<IQueryable<TEntity>, IQueryable<TEntity>> conditionFilter)
        {
            // Both Any calls run before the using declaration disposes the scope at method exit,
            // so the query is never enumerated after the scope closes.
            using var dbScope = _dbScopeContext.CreateReadDbScope();
            IQueryable<TEntity> entity = dbScope.GetRepository<TEntity>().Query().Where(x => x.SystemName == systemName);

            // When no entity has this name, the condition counts as met and true is returned
            // without calling the filter.
            if (!entity.Any())
            {
                return Response.Success(true);
            }

            // The filter narrows the same-named entities, and true means at least one is left: two
            // matches with one passing gives true, none passing gives false.
            entity = conditionFilter(entity);

            return Response.Success(entity.Any());
        }

        public Response<bool> IsEntityExists(string systemName)
        {
            using var dbScope = _dbScopeContext.CreateReadDbScope();
            var query = dbScope.GetRepository<TEntity>().Query().Where(x => x.SystemName == systemName);

            return Response.Success(query.Any());
        }
    }
}
