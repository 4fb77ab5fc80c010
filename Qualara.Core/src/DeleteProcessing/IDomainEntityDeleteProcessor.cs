/*
 * Deletes domain entities of one model type, either from a command that references the entity or
 * by id, with a further id form that takes a usage check.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using System;

namespace Qualara.Core.DeleteProcessing
{
    public interface IDomainEntityDeleteProcessor<TModel>
        where TModel : class, IDomainEntity
    {
        void Delete<TCommand>(TCommand command) where TCommand : IEntityReferenceCommand;

        /// <summary>
        /// Both id forms report the outcome as a DeleteResultCode, while the command form returns
        /// nothing.
        /// </summary>
        DeleteResultCode Delete(int entityId);

        DeleteResultCode DeleteWithEntityInUseCheck(int entityId, Func<TModel, bool> usageCheck);
    }
}
