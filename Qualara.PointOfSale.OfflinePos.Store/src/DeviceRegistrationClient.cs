using System.Net.Http.Json;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// The device's first call home: claim it against a cash register, or collect the next number block
/// issued to it.
/// </summary>
public sealed class DeviceRegistrationClient(HttpClient http, int storeId)
{
    /// <summary>
    /// Each call gets its own 15 second limit, covering both sending and reading the body.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>Registers the device against <paramref name="cashRegisterId"/>.</summary>
    public async Task<NumberBlock> RegisterAsync(Guid deviceId, int cashRegisterId)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.PostAsJsonAsync(
            $"api/stores/{storeId}/devices",
            new { deviceId = deviceId.ToString(), cashRegisterId },
            Json,
            timeout.Token);
        // Any non-success status throws HttpRequestException, so a refused registration never
        // yields a block.
        response.EnsureSuccessStatusCode();
        // The null-forgiving operator means a body of JSON null returns null despite the
        // non-nullable type.
        return (await response.Content.ReadFromJsonAsync<NumberBlock>(Json, timeout.Token))!;
    }

    /// <summary>Asks the server for the device's next number block.</summary>
    public async Task<NumberBlock> NextBlockAsync(Guid deviceId)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        // Each call asks the server for the next block; calling again does not return the same
        // one.
        using var response = await http.PostAsync($"api/stores/{storeId}/devices/{deviceId}/blocks", content: null, timeout.Token);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<NumberBlock>(Json, timeout.Token))!;
    }
}
