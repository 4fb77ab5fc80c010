/*
 * The result type named by RecalculateProductInstanceMessagesCommand; its sole member is a
 * ResultKind value.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RecalculateProductInstanceMessagesResult
	{
		public RecalculateProductInstanceMessagesResultKind ResultKind { get; set; }
	}
}
