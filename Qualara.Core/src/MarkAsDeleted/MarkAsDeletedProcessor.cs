/*
 * Soft-deletes one entity by id inside a write scope and a transaction. It loads the entity and
 * then checks, in order, that it exists, that it is not in use and that it is not already deleted.
 * It then runs the injected unlink processors, stamps DeleteInfo with the current time and user,
 * saves the entity and marks the transaction successful. The EntityDeleted event is raised in the
 * background only after the transaction block has closed. Each stopping check maps to its own
 * MarkAsDeletedResultCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Authentication;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.DateAndTime;
using Qualara.Core.DeleteProcessing;
using Qualara.Core.EventBus;
using Qualara.Core.ModelUpdates.Session;
using Qualara.Core.App;
using Qualara.Core.Data.Session;

namespace Qualara.Core.MarkAsDeleted
{
    /// <summary>
    /// Пометка записи на удаление (не физическое удаление)
    /// </summary>
    public class MarkAsDeletedProcessor<TModel> : IMarkAsDeletedProcessor<TModel>
        where TModel : class, IDomainEntity, IMarkableAsDeleted
    {
        private readonly ICurrentUserContext _currentUserContext;
        private readonly IDbScopeContext _dbScopeContext;
        private readonly IEventBus _eventBus;
        private readonly ITimeService _timeService;

        /// <summary>
        /// Starts empty so the loop below simply does nothing when no unlink processors were
        /// injected.
        /// </summary>
        private readonly List<IDomainEntityUnlinkProcessor<TModel>> _unlinkProcessors =
            new List<IDomainEntityUnlinkProcessor<TModel>>();

        public MarkAsDeletedProcessor(IEventBus eventBus, IDbScopeContext dbScopeContext,
            ITimeService timeService, ICurrentUserContext currentUserContext,
            IDomainEntityUnlinkProcessor<TModel>[] unlinkProcessors)
        {
            _eventBus = eventBus;
            _dbScopeContext = dbScopeContext;
            _timeService = timeService;
            _currentUserContext = currentUserContext;

            // A null or empty array is accepted and leaves the list empty.
            if (null != unlinkProcessors && unlinkProcessors.Any())
            {
                _unlinkProcessors.AddRange(unlinkProcessors);
            }
        }

        /// <summary>
        /// Пометка записи на удаление (не физическое удаление)
        /// </summary>
        /// <param name="entityId">Id сущности, которую помечаем на удаление</param>
        /// <param name="isEntityInUse">Проверка, не используется ли помечаемая на удаление сущность в каких-либо
        ///     связанных объектах.</param>
        /// <returns>Код результата пометки на удаление</returns>
        public MarkAsDeletedResultCode MarkAsDeleted(int entityId, Func<TModel, bool> isEntityInUse)
        {
            using (var session = _dbScopeContext.CreateWriteDbScope())
            {
                TModel entity;

                // Each early return below leaves the block before Success is called.
                using (var transaction = session.BeginTransaction())
                {
                    var repository = session.GetRepository<TModel>();

                    // FirstOrDefault yields null when no row has this id, which the next check
                    // turns into EntityNotFound.
                    entity = repository.Query().FirstOrDefault(it => it.Id == entityId);

                    if (null == entity)
                    {
                        return MarkAsDeletedResultCode.EntityNotFound;
                    }

                    // The in-use check runs before the deleted check, so an already-deleted entity
                    // that is still referenced reports EntityIsInUse.
                    if (true == isEntityInUse(entity))
                    {
                        return MarkAsDeletedResultCode.EntityIsInUse;
                    }

                    if (true == entity.IsDeleted())
                    {
                        return MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted;
                    }

                    // The processors receive the same session, so their changes belong to this
                    // transaction.
                    foreach (var unlinkProcessor in _unlinkProcessors)
                    {
                        unlinkProcessor.UnlinkRelatedEntities(session, entityId);
                    }

                    // Setting the timestamp is what makes IsDeleted and the WhereIsNotDeleted
                    // filters treat the entity as deleted.
                    entity.DeleteInfo.SetTrace(_timeService.GetNow(), _currentUserContext.UserId);

                    repository.Save(entity);

                    transaction.Success();
                }

                // The entity is declared outside the transaction block so the event can be raised
                // after it; only the success path gets here.
                _eventBus.RaiseEventInBackground(new EntityDeleted<TModel>(entity));

                return MarkAsDeletedResultCode.Success;
            }
        }
    }
}
