using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment link sort information.
	/// </summary>
	public class PaymentLinkSortInfo
	{
		/// <summary>
		/// Property used for sorting.
		/// </summary>
		public required PaymentLinkSortProperty Property { get; set; }

		/// <summary>
		/// Direction of sorting.
		/// </summary>
		public required SortDirection SortDirection { get; set; }

	}

}
