using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment link message sort information.
	/// </summary>
	public class PaymentLinkMessageSortInfo
	{
		/// <summary>
		/// Property used for sorting.
		/// </summary>
		public required PaymentLinkMessageSortProperty Property { get; set; }

		/// <summary>
		/// Direction of sorting.
		/// </summary>
		public required SortDirection SortDirection { get; set; }

	}

}
