/*
 * Two completion kinds numbered 1 and 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum CompletedEventKind
    {
        ManuallyMarkedAsCompleted = 1,
        ReferencedEntityChanged = 2
    }
}
