/*
 * Request for a signature invitation PDF by link id and tenant; ReportId must be set, though null
 * is allowed.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSignatureInvitationPdfRequest : IRequest, IPolymorphicModel
    {
        public required Guid LinkExternalId { get; set; }

        public required int? ReportId { get; set; }

        public required string TenantName { get; set; }
    }
}
