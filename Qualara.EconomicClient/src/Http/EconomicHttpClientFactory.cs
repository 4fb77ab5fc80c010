/*
 * Holds the settings, HTTP facade and logger shared by every EconomicHttpClient it makes, and
 * creates one client per agreement grant token. Because each client receives the same settings
 * instance, a base URL override set through one client reaches all of them.
 */
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient.Http;
using Qualara.EconomicClient.Settings;

namespace Qualara.EconomicClient.Http
{
    public class EconomicHttpClientFactory
    {
        private readonly EconomicHttpClientSettings _economicHttpClientSettings;
        private readonly IHttpClientFacade _httpClientFacade;
        private readonly ILog<EconomicHttpClient> _log;

        public EconomicHttpClientFactory(EconomicHttpClientSettings economicHttpClientSettings, IHttpClientFacade httpClientFacade, ILog<EconomicHttpClient> log)
        {
            _economicHttpClientSettings = economicHttpClientSettings;
            _httpClientFacade = httpClientFacade;
            _log = log;
        }

        public EconomicHttpClient Create(string agreementGrantToken) => new(_economicHttpClientSettings, _httpClientFacade, _log, agreementGrantToken);
    }
}
