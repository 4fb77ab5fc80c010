/*
 * Data carrier for one settlement's id, optional identifier, cash register and operator name.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementInfo
    {
        public CashRegister CashRegister { get; set; } = null!;

        public int Id { get; set; }

        public string? Identifier { get; set; }

        public string OperatorName { get; set; } = null!;
    }
}
