using Qualara.EconomicClient.Http;
using Qualara.EconomicClient.Models;

namespace Qualara.EconomicClient.Facade;

/// <summary>
/// The e-conomic calls of the export, on one agreement's client.
/// </summary>
public class EconomicApiFacade
{
    private readonly EconomicHttpClient _httpClient;

    public EconomicApiFacade(EconomicHttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public Task<IList<EconomicJournal>> GetJournalsAsync() => _httpClient.GetByPagesAsync<EconomicJournal>("journals");
}
