/*
 * Asks about the usage of one field, named by a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetSchedulingEavFieldUsageRequest : IRequest
{
    public required int FieldId { get; set; }
}
