/*
 * Looks up a scheduling address type by its required system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetSchedulingAddressTypeBySystemNameRequest : IRequest
{
    public required string SystemName { get; set; }
}
