/*
 * Builds typed client proxies from a WebClientConfiguration. The class constraint limits T to
 * reference types.
 */
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Core.Client
{
	/// <summary>
	/// Фабрика проксей гейтвея
	/// </summary>
	public interface IServiceClientFactory
	{
		T Create<T>(WebClientConfiguration configuration)
			where T : class;
	}
}
