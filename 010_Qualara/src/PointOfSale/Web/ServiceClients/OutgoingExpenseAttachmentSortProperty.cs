/*
 * Sort keys for attachment lists: Title is 1, and FileName and CreatedAt follow as 2 and 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum OutgoingExpenseAttachmentSortProperty
	{
		Title = 1,
		FileName,
		CreatedAt
	}
}
