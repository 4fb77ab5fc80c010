/*
 * Declares the same asynchronous ExecuteAsync contract as ApiCommand, but it derives from Request
 * instead of Command.
 */
using System.Threading.Tasks;
using Qualara.Core.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Commands.AsyncCommands
{

    public abstract class ApiRequest<TResult> : Request, IAsyncServerRequest<TResult>
    {
        public abstract Task<TResult> ExecuteAsync();
    }
}
