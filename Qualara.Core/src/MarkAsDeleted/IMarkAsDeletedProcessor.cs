/*
 * Marks an entity as deleted by id after a caller-supplied in-use check, returning a result code.
 * Entities qualify by implementing IMarkableAsDeleted, which exposes their deletion trace info.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using System;

namespace Qualara.Core.MarkAsDeleted
{
    public interface IMarkAsDeletedProcessor<out TModel>
        where TModel : class, IDomainEntity, IMarkableAsDeleted
    {
        MarkAsDeletedResultCode MarkAsDeleted(int entityId, Func<TModel, bool> isEntityInUse);
    }

    public interface IMarkableAsDeleted
    {
        NullableTraceInfo DeleteInfo { get; }
    }
}
