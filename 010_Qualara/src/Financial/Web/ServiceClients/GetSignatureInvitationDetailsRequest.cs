using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Retrieves the details of a signature invitation (identified by its external id and scoped to a tenant).
    /// </summary>
    public class GetSignatureInvitationDetailsRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// The invitation is found by its external Guid within the named tenant, so both values
        /// must match.
        /// </summary>
        public required Guid LinkExternalId { get; set; }

        public required string TenantName { get; set; }
    }
}
