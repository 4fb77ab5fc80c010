/*
 * Request naming one occurrence by a required template id and a required System.DateTime, which
 * carries no offset, unlike the DateTimeOffset used elsewhere.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixOccurrenceRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required DateTime OccurrenceDate { get; set; }
    public required int RecurringAppendixTemplateId { get; set; }
}
