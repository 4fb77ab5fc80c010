/*
 * Holds the stock and cost-of-sales account numbers for a sales item, with separate numbers for
 * used goods and a flag for automatic stock booking. Any number left null has not been set.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesItemStockAccounts {	
	public int? AdditionStockAccountNumber {
		get;
		set;
	}
	public int? CostOfSalesAccountNumber {
		get;
		set;
	}
	public bool IsAutoBookStockAllowed {
		get;
		set;
	}
	public int? OverpriceRegulationAccountNumber {
		get;
		set;
	}
	public int? SubtractionStockAccountNumber {
		get;
		set;
	}
	public int? UsedAdditionStockAccountNumber {
		get;
		set;
	}
	public int? UsedCostOfSalesAccountNumber {
		get;
		set;
	}
	public int? UsedSubtractionStockAccountNumber {
		get;
		set;
	}
}
