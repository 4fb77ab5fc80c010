/*
 * Scrambles an entity by id with a caller-supplied action and returns a result code.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System;

namespace Qualara.Core.Scrambler
{
    public interface IScrambleEntityProcessor<out TModel> where TModel : class, IScramblable
    {
        ScrambleEntityResultCode Scramble(int entityId, Action<TModel> scramble);
    }
}
