/*
 * Asks for creditor categories for editing, and the organizational unit id must be set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCreditorCategoriesForEditRequest : IRequest
    {
        public required int OrganizationalUnitId { get; set; }
    }
}
