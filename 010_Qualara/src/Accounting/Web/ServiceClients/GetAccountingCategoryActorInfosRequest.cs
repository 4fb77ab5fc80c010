/*
 * Request naming the single organizational unit whose category actor information is wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingCategoryActorInfosRequest : IRequest
{
    public required int OrganizationalUnitId { get; set; }
}
