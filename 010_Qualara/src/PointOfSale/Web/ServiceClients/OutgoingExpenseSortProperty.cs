/*
 * Sort keys for expense lists, numbered 1 to 6 in declared order, with CreatedAt first.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum OutgoingExpenseSortProperty
	{
		CreatedAt = 1,
		Description,
		Amount,
		OperatorName,
		OrganizationalUnitId,
		CashRegisterName
	}
}
