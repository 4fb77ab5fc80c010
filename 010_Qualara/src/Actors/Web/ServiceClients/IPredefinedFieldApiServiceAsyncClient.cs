/*
 * Adds a Task-returning version of the single predefined-field operation. Because it extends
 * IPredefinedFieldApiServiceClient, implementers provide both forms, and the response carries a
 * CreateResult rather than an int.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IPredefinedFieldApiServiceAsyncClient : IPredefinedFieldApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<CreateResult>> CreateExternalPredefinedFieldAsync(CreateExternalPredefinedFieldCommand command);

    }
}
