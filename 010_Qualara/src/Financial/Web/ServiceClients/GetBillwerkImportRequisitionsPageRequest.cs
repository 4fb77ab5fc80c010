/*
 * Paged request for import requisitions, optionally limited to one session key; the required
 * Offset and Count select the page.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBillwerkImportRequisitionsPageRequest : IRequest, IGetEntryPageRequestBase
	{
		public required int Count { get; set; }

		public bool? IncludeOverallEntryCount { get; set; }

		public required int Offset { get; set; }

		public Optional<Guid> SessionKey { get; set; }
	}
}
