/*
 * Provides this service's ServiceInfo and version hash, plus a RefreshServiceInfo call to renew
 * them.
 */
namespace Qualara.Core.Contract.Service.System
{
	public interface ILocalServiceInfoProvider
	{
		ServiceInfo GetServiceInfo();
		string GetServiceVersionHash();
		void RefreshServiceInfo();
	}
}
