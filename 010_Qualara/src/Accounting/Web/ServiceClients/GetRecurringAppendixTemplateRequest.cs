/*
 * Request carrying a required template Id and a required RecurringAppendixTemplateProperties
 * value, and both must be set at construction.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixTemplateRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int Id { get; set; }
    public required RecurringAppendixTemplateProperties PropertiesToLoad { get; set; }
}
