/*
 * A request contract whose one asynchronous execution produces a typed result.
 */
using System.Threading.Tasks;

namespace Qualara.Core.Api
{
    public interface IAsyncServerRequest<TResult>
    {
        Task<TResult> ExecuteAsync();
    }
}
