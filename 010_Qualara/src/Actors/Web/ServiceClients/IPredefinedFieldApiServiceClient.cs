/*
 * Declares one blocking operation that takes a CreateExternalPredefinedFieldCommand and returns a
 * CreateResult inside a Response, marked so the response must not be ignored.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IPredefinedFieldApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<CreateResult> CreateExternalPredefinedField(CreateExternalPredefinedFieldCommand command);

    }
}
