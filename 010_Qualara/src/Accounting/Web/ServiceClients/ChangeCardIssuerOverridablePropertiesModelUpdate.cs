/*
 * Update to a card issuer's overridable financial account for one organizational unit; the
 * nullable inner account id lets null be sent.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeCardIssuerOverridablePropertiesModelUpdate : IModelUpdateContract<CardIssuer>
    {

        public Optional<int?> FinancialAccountId { get; set; }

        public required int OrganizationalUnitId { get; set; }
    }
}
