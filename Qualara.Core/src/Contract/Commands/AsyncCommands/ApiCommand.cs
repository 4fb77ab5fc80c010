/*
 * Declares an abstract command whose result is produced asynchronously through ExecuteAsync.
 */
using System.Threading.Tasks;
using Qualara.Core.Api;

namespace Qualara.Core.Contract.Commands.AsyncCommands
{
    public abstract class ApiCommand<TResult> : Command, IAsyncServerRequest<TResult>
    {
        public abstract Task<TResult> ExecuteAsync();
    }
}
