/*
 * Request with three Optional integers, AppendixId, AppendixNo and OrganizationalUnitId. None is
 * required, so any combination of them may be set.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixTemplateFromAppendixRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<int> AppendixId { get; set; }
    public Optional<int> AppendixNo { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
}
