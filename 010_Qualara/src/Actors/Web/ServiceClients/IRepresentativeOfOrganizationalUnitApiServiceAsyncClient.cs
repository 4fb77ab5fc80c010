/*
 * Declares the Task-based contract for organizational-unit representatives: a list of all
 * representatives, a single lookup, an existence check and a command to mark one as default. It
 * extends IRepresentativeOfOrganizationalUnitApiServiceClient, so implementers must provide both
 * the blocking and async forms.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface IRepresentativeOfOrganizationalUnitApiServiceAsyncClient : IRepresentativeOfOrganizationalUnitApiServiceClient
    {

        /// <summary>
        /// Returns the actors as an IList inside Response rather than through a ResponseList
        /// wrapper.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<IList<Actor>>> GetAllRepresentativesOfOrganizationalUnitAsync(GetAllRepresentativesOfOrganizationalUnitRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<GetResult<Actor>>> GetRepresentativeOfOrganizationalUnitAsync(GetRepresentativeOfOrganizationalUnitRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<bool>> IsRepresentativeOfOrganizationalUnitExistsAsync(IsRepresentativeOfOrganizationalUnitExistsRequest request);

        /// <summary>
        /// This is the only member here whose payload is a command-specific result type instead of
        /// a plain value.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<MarkRepresentativeDefaultResult>> MarkRepresentativeDefaultAsync(MarkRepresentativeDefaultCommand command);

    }
}
