/*
 * Nullable sale charge amounts, plus a model whose Optional members let each amount be set, even
 * to null, or omitted.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleCharges
{
	public decimal? DepositAmount { get; set; }

	public decimal? SettleDebtorAccountAmount { get; set; }
}

public class SaleChargesModel
{
	public Optional<decimal?> DepositAmount { get; set; }

	public Optional<decimal?> SettleDebtorAccountAmount { get; set; }
}
