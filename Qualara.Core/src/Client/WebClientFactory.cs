/*
 * Returns a service proxy for TApiService by resolving IWebClient<TApiService> from the container
 * and returning its Service.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Core.Client
{
    public class WebClientFactory : IServiceClientFactory
    {
        private readonly IAppContainer _appContainer;

        public WebClientFactory(IAppContainer appContainer)
        {
            _appContainer = appContainer;
        }

        public TApiService Create<TApiService>(WebClientConfiguration configuration = null) where TApiService : class
        {
            IWebClient<TApiService> webClient;
            if (configuration == null)
            {
                webClient = _appContainer.Resolve<IWebClient<TApiService>>();
            }
            else
            {
                webClient = _appContainer.Resolve<IWebClient<TApiService>>();
                // A supplied configuration is applied to the resolved client before its Service is
                // read.
                webClient.Init(configuration);
            }

            return webClient.Service;
        }
    }
}
