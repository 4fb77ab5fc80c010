/*
 * Completion sources: Client is 1, LocalAgent is 2 and Server is 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PosEntityCompletionSource
	{
		Client = 1,
		LocalAgent,
		Server
	}
}
