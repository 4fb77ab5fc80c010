/*
 * Answers whether an entity of type TEntity with a given Id exists, and whether such an entity
 * also meets a caller-supplied condition. Both the existence check and the condition check open
 * their own read scope and build a repository query filtered by Id. They then pass that query
 * through the overridable ApplyAdditionalFilters hook and then through the optional caller filter,
 * in that order. The request overload wraps the boolean with ToSuccessResponse, and the extension
 * method turns a false result into an exception.
 */
using Qualara.Core.App;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Contract.Response;
using System;
using System.Linq;

namespace Qualara.Core.Contract.Service.Common
    ;

public class EntityConditionCheckManager<TEntity> : IEntityConditionCheckManager<TEntity>
    where TEntity : class, IDomainEntity
{
    private const string ModuleName = "EntityConditionCheckManager";
    private readonly IDbScopeContext _dbScopeContext;

    public EntityConditionCheckManager(IDbScopeContext dbScopeContext)
    {
        _dbScopeContext = dbScopeContext;
    }

    public Response<bool> IsEntityExists(
        SingularEntityRequestBase request,
        Func<IQueryable<TEntity>, IQueryable<TEntity>> additionalFilter = null)
    {
        return IsEntityExists(request.Id, additionalFilter)
            .ToSuccessResponse();
    }

    public bool IsEntityExists(
        int id,
        Func<IQueryable<TEntity>, IQueryable<TEntity>> additionalFilter = null)
    {
        // The scope is disposed when the method returns, so the query must be executed by Any
        // before then; returning the IQueryable itself would leave it bound to a disposed scope.
        using var scope = _dbScopeContext.CreateReadDbScope();

        IQueryable<TEntity> query = scope.GetRepository<TEntity>().Query().Where(it => it.Id == id);

        // The subclass hook runs before the caller's filter, so the caller's filter sees a query
        // that is already restricted.
        query = ApplyAdditionalFilters(query);

        if (additionalFilter != null)
        {
            query = additionalFilter(query);
        }

        // Each row is projected to a constant before Any, so only whether a row exists matters,
        // not the entity's fields.
        return query
            .Select(it => 1)
            .Any();
    }

    /// <summary>
    /// Subclasses override this to add restrictions to every check in this class. The base version
    /// returns the query unchanged.
    /// </summary>
    protected virtual IQueryable<TEntity> ApplyAdditionalFilters(IQueryable<TEntity> query)
    {
        return query;
    }

    public Response<bool> CheckCondition(
        int entityId,
        Func<IQueryable<TEntity>, IQueryable<TEntity>> conditionFilter,
        Func<IQueryable<TEntity>, IQueryable<TEntity>> additionalFilter = null)
    {
        using var scope = _dbScopeContext.CreateReadDbScope();

        IQueryable<TEntity> query = scope.GetRepository<TEntity>().Query().Where(it => it.Id == entityId);

        query = ApplyAdditionalFilters(query);

        if(additionalFilter != null)
        {
            query = additionalFilter(query);
        }

        // Existence is tested before the condition, so a missing entity gives a NotExists failure
        // instead of a false success. This costs a separate query from the condition check.
        if (!query.Any())
        {
            // For example, if TEntity is named Item and entityId is 5, the message reads
            // "EntityConditionCheckManager: There is no Item with Id = 5", with " and additional
            // filters applied" appended when a caller filter was given.
            var errorMessage = $"{ModuleName}: There is no {typeof(TEntity).Name} with Id = {entityId}";

            if (additionalFilter != null)
            {
                errorMessage += " and additional filters applied";
            }

            return Qualara.Core.Contract.Response.Response.Failure<bool>(ErrorCode.NotExists, errorMessage);
        }

        // conditionFilter is invoked with no null check, so it is required. The result is true
        // when at least one row remains after the Id, hook and caller filters.
        query = conditionFilter(query);

        return query
            .Any()
            .ToSuccessResponse();
    }
}

public static class EntityConditionCheckManagerExtensions
{
    /// <summary>
    /// Calls the int overload with no caller filter and throws InvalidOperationException when it
    /// returns false; for example, Id 7 on type Item gives "Item with ID=7 does not exist".
    /// </summary>
    public static void VerifyEntityExists<TEntity>(
        this IEntityConditionCheckManager<TEntity> manager, int id)
        where TEntity : class, IDomainEntity
    {
        var entityExists = manager.IsEntityExists(id);

        if(!entityExists)
        {
            throw new InvalidOperationException($"{typeof(TEntity).Name} with ID={id} does not exist");
        }
    }
}
