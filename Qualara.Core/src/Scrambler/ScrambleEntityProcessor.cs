/*
 * Scrambles one stored entity inside a write transaction. It loads the entity by id with
 * IncludeAll, returns a code for a missing or already scrambled entity, runs the caller's scramble
 * action, records the time and the current user, and saves. The scrambled event is raised only on
 * success and only after the transaction block has closed.
 */
using System;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Authentication;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.DateAndTime;
using Qualara.Core.EventBus;
using Qualara.Core.ModelUpdates.Session;

namespace Qualara.Core.Scrambler
{
    /// <summary>
    /// Works for any class entity that has an Id and ScrambleInfo, and the caller's action decides
    /// which fields change.
    /// </summary>
    public class ScrambleEntityProcessor<TModel> : IScrambleEntityProcessor<TModel> where TModel : class, IDomainEntity, IScramblable
    {
        private readonly IEventBus _eventBus;
        private readonly IDbScopeContext _dbScopeContext;
        private readonly ITimeService _timeService;
        private readonly ICurrentUserContext _currentUserContext;

        public ScrambleEntityProcessor(IEventBus eventBus,
            IDbScopeContext dbScopeContext,
            ITimeService timeService,
            ICurrentUserContext currentUserContext)
        {
            _eventBus = eventBus;
            _dbScopeContext = dbScopeContext;
            _timeService = timeService;
            _currentUserContext = currentUserContext;
        }

        public ScrambleEntityResultCode Scramble(int entityId, Action<TModel> scramble)
        {
            using (var scope = _dbScopeContext.CreateWriteDbScope())
            {
                TModel scrambledEntity;
                using (var tran = scope.BeginTransaction())
                {
                    var repository = scope.GetRepository<TModel>();
                    var entity = repository.Query().IncludeAll().FirstOrDefault(x => x.Id == entityId);

                    if (entity == null)
                    {
                        // These early returns leave the transaction block without calling Success.
                        return ScrambleEntityResultCode.EntityNotFound;
                    }

                    if (entity.IsScrambled())
                    {
                        return ScrambleEntityResultCode.AlreadyScrambled;
                    }

                    scramble(entity);
                    // The trace is stamped after the caller's changes and before the save, inside
                    // the same transaction.
                    entity.ScrambleInfo.SetTrace(_timeService.GetNow(), _currentUserContext.UserId);
                    repository.Save(entity);
                    tran.Success();
                    // The entity is kept in an outer variable so the event can be raised after the
                    // transaction has been disposed.
                    scrambledEntity = entity;
                }

                _eventBus.RaiseEventInBackground(new EntityScrambledEvent<TModel>(scrambledEntity));

                return ScrambleEntityResultCode.Success;
            }
        }
    }
}
