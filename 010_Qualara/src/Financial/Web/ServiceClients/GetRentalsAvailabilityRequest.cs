/*
 * Request for rental availability over a required DateTimeOffset range, optionally narrowed to one
 * organizational unit.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetRentalsAvailabilityRequest : IRequest
    {
        public Optional<int> OrganizationalUnitId { get; set; }
        public required Range<DateTimeOffset> Period { get; set; }
    }
}
