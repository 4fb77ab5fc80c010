/*
 * Loads localizable entities, together with all their included related data, from a read database
 * scope and wraps each one in a new edit model that CreateLocalizedEntity fills from the entity.
 * The single-entity path looks up the request id and returns null when nothing matches. The list
 * path builds a ListQuery from the request and applies it to the same fully included query. Each
 * model is filled before the scope is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Localization;
using Qualara.Core.ServiceImpl.Requests.Queries;

namespace Qualara.Core.ServiceImpl.Requests
{
    public class LocalizableEntityModelProvider<TEntity, TResource, TModel> : ILocalizableEntityModelProvider<TEntity, TResource, TModel>
        where TEntity : LocalizableBase<TResource>, IDomainEntity, new()
        where TResource : ResourceBase<TResource>, new()
        where TModel : LocalizableEditModel<TEntity, TResource>, new()
    {
        private readonly IDbScopeContext _dbScopeContext;

        public LocalizableEntityModelProvider(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public TModel GetEntityWithResources(SingularEntityRequestBase request)
        {
            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                // SingleOrDefault returns null when no row matches and throws if more than one has
                // the id.
                var entity = scope.GetRepository<TEntity>()
                                  .Query()
                                  .IncludeAll()
                                  .SingleOrDefault(x => x.Id == request.Id);

                if (entity == null)
                {
                    return null;
                }

                // The model is filled while the scope is still open, before the using block
                // disposes it.
                var model = new TModel();

                model.Id = request.Id;
                model.CreateLocalizedEntity(entity);
                
                return model;
            }
        }

        public List<TModel> GetEntitiesWithResources(GetMetadataEntitiesRequestBase request)
        {
            var entitiesWithResources = new List<TModel>();

            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                var query = ListQuery.For<TEntity>(request);
                
                // Filtering and paging from the request are applied on top of the fully included
                // query, and the results are enumerated inside the scope.
                IEnumerable<TEntity> entities = query.Apply(scope.GetRepository<TEntity>().Query().IncludeAll());

                foreach (TEntity e in entities)
                {
                    // The model id is taken from each entity rather than from the request.
                    var localizedEntity = new TModel { Id = e.Id };
                    
                    localizedEntity.CreateLocalizedEntity(e);
                    
                    entitiesWithResources.Add(localizedEntity);
                }

                return entitiesWithResources;
            }
        }
    }
}
