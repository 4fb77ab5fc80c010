/*
 * Declares the blocking representative contract. It has two actor lookups, one returning an IList
 * and one a GetResult, plus a bool existence check and a default-marking command. All four carry
 * an attribute whose text forbids ignoring the response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRepresentativeOfOrganizationalUnitApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<IList<Actor>> GetAllRepresentativesOfOrganizationalUnit(GetAllRepresentativesOfOrganizationalUnitRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<GetResult<Actor>> GetRepresentativeOfOrganizationalUnit(GetRepresentativeOfOrganizationalUnitRequest request);

        /// <summary>
        /// The answer arrives as a bool payload inside Response, not as a bare bool.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<bool> IsRepresentativeOfOrganizationalUnitExists(IsRepresentativeOfOrganizationalUnitExistsRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<MarkRepresentativeDefaultResult> MarkRepresentativeDefault(MarkRepresentativeDefaultCommand command);

    }
}
