/*
 * Domain entity that carries trace info about its disabling, typed as nullable trace info.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;

namespace Qualara.Core.MarkAsDisabled
{
    public interface IMarkableAsDisabled : IDomainEntity
    {
        NullableTraceInfo DisabledInfo { get; }
    }
}
