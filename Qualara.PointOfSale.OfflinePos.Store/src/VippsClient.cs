/*
 * Talks to the server's Vipps endpoint for one store, whose number goes into every route. Starting
 * sends the sale document and phone number and returns a VippsStart: a 422 refusal becomes a
 * reason instead of an exception. The returned sale id is then passed to the status and cancel
 * calls. Each call makes its own timeout token, which covers both the request and the reading of
 * the body.
 */
namespace Qualara.PointOfSale.OfflinePos.Store;

using System.Net.Http.Json;
using System.Text.Json;

// Klienten mod serverens Vipps-endepunkt for en butik.
public sealed class VippsClient
{
    private readonly HttpClient _http;
    private readonly int _ou;

    public VippsClient(HttpClient http, int ou)
        => (_http, _ou) = (http, ou);

    // Starten venter på Vipps' QR-kode og får derfor længere tid end de øvrige kald.
    private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(150);
    /// <summary>
    /// Used by the status and cancel calls.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(75);
    /// <summary>
    /// Web defaults map camelCase JSON names to these records.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    // Salgets nummer, eller begrundelsen når serveren afviser at starte Vippsen.
    public async Task<VippsStart> StartAsync(string saleDocument, string phoneNumber)
    {
        // The same token is passed to the post and to the body read, so the 150 seconds cover
        // both.
        using var timeout = new CancellationTokenSource(StartTimeout);

        using var response = await _http.PostAsJsonAsync(
            $"api/stores/{_ou}/vipps", new { saleDocument, phoneNumber }, Json, timeout.Token);

        // En afvisning (HTTP 422) bærer begrundelsen i kroppen.
        if (response.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
        {
            Refusal? refused =
                await response.Content.ReadFromJsonAsync<Refusal>(Json, timeout.Token);
            // A null body or a null Error falls back to "Afvist".
            return new VippsStart(null, refused?.Error ?? "Afvist");
        }

        // Any other failing status throws here instead of returning a VippsStart.
        response.EnsureSuccessStatusCode();

        Started? started =
            await response.Content.ReadFromJsonAsync<Started>(Json, timeout.Token);
        // A null body gives no id and the error "Intet svar"; otherwise there is an id and Error
        // is null.
        return new VippsStart(started?.SaleId, started is null ? "Intet svar" : null);
    }

    // Hvor Vippsen står.
    public async Task<VippsState> StatusAsync(int saperaSaleId)
    {
        using var timeout = new CancellationTokenSource(Timeout);

        // GetFromJsonAsync throws on a failing status; a null body becomes an exception too.
        return await _http.GetFromJsonAsync<VippsState>(
                $"api/stores/{_ou}/vipps/{saperaSaleId}", Json, timeout.Token)
            ?? throw new HttpRequestException("Intet svar");
    }

    // Annullerer Vippsen og returnerer dens nye status.
    public async Task<VippsState> CancelAsync(int saperaSaleId)
    {
        using var timeout = new CancellationTokenSource(Timeout);

        using HttpResponseMessage response = await _http.DeleteAsync(
            $"api/stores/{_ou}/vipps/{saperaSaleId}", timeout.Token);
        response.EnsureSuccessStatusCode();

        return await response.Content.ReadFromJsonAsync<VippsState>(Json, timeout.Token)
            ?? throw new HttpRequestException("Intet svar");
    }

    private sealed record Refusal(string Error);

    private sealed record Started(int SaleId);
}
