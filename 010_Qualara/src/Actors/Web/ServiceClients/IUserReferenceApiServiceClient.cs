/*
 * Declares two blocking user-reference operations: a bool existence check and a display-name
 * update with a Unit payload, both marked so the response must not be ignored.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IUserReferenceApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<bool> IsUserReferenceExist(IsUserReferenceExistRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<Unit> UpdateDisplayName(UpdateDisplayNameCommand command);

    }
}
