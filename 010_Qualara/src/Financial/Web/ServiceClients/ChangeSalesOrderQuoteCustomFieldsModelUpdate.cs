/*
 * Holds two Optional ContactPerson values, ContactPerson and Requestor, as an update declared for
 * SalesOrderQuote; neither is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients {
    public class ChangeSalesOrderQuoteCustomFieldsModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public Optional<ContactPerson> ContactPerson { get; set; }
        public Optional<ContactPerson> Requestor { get; set; }
    }
}
