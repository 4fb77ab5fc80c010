/*
 * Request for the discounts of the level with the given id.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDiscountsForLevelRequest : IRequest
	{
		public required int LevelId { get; set; }
	}
}
