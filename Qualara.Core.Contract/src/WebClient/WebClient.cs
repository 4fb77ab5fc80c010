/*
 * Base for typed service clients: subclasses expose Service, and construction passes the
 * configuration to the injected HTTP sender.
 */
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.Contract.WebClient;

public abstract class WebClient<T> : IWebClient<T> where T : class
{   
    protected readonly IHttpSender _httpSender;
    protected readonly ILog _log;
   
    public abstract T Service { get; }
    
    protected WebClient(WebClientConfiguration configuration, ILog log, IHttpSender httpSender)
    {
        _log = log;
        _httpSender = httpSender;
        Init(configuration);
    }

    public void Init(WebClientConfiguration configuration)
    {
        // Init can be called again, and it overwrites the sender's settings for every later
        // request through that sender.
        _httpSender.Configuration = configuration;
        _httpSender.ApiUrlMap = configuration.ApiUrlMap ?? new DefaultApiUrlMap();
    }
}
