/*
 * Result-less command applying a required list of model updates to the cash register certificate
 * with the given EntityId.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateCashRegisterCertificateCommand : ICommand
    {
        public required int EntityId { get; set; }

        public required IList<IModelUpdateContract<CashRegisterCertificate>> ModelUpdates { get; set; }
    }
}
