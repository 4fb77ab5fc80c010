/*
 * Supplies two gateway addresses as strings: one from GetGatewayUri and an external one from
 * GetExternalGatewayUri.
 */
namespace Qualara.Core.Client
{
	public interface IGatewayUriProvider
	{
		string GetGatewayUri();
		string GetExternalGatewayUri();
	}
}
