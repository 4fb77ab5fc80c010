/*
 * Domain entity that carries nullable trace info about its scrambling.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;

namespace Qualara.Core.Scrambler
{
    public interface IScramblable : IDomainEntity
    {
        NullableTraceInfo ScrambleInfo { get; }
    }
}
