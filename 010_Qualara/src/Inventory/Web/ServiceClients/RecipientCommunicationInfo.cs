/*
 * Pairs a communication kind with a nullable SendTo destination string.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	public class RecipientCommunicationInfo
	{
		public CommunicationKind CommunicationKind { get; set; }
		public string? SendTo { get; set; }
	}
}
