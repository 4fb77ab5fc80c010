using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Gavekort og tilgodebeviser hos butikscentret. Butikken holder ikke selv
/// på saldoen, så opslag, hævninger, udstedelser og salg er netkald med en
/// kort timeout.
/// </summary>
public sealed class VoucherClient(HttpClient http, int inLocationId)
{
    /// <summary>
    /// Every call gets its own ten-second token, which covers both the request and reading the
    /// body, so a slow server ends in cancellation rather than a hang.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading, matching the anonymous
    /// request bodies and the response records.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public async Task<Voucher?> FindAsync(VoucherKind kind, long number)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.GetAsync($"api/stores/{inLocationId}/vouchers/{Path(kind)}/{number}", timeout.Token);

        // A 404 means the card or coupon does not exist, so the caller gets null; any other
        // failure status throws.
        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            return null;
        }

        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<Voucher>(Json, timeout.Token);
    }

    /// <summary>
    /// Hæver et beløb på et gavekort eller tilgodebevis for en bon.
    /// </summary>
    public async Task<VoucherResult> WithdrawAsync(VoucherKind kind, long number, Guid withdrawId, decimal amount, Guid saleId)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        // The caller supplies withdrawId, so the same id can later be passed to
        // DiscardWithdrawAsync to undo this withdraw.
        using var response = await http.PostAsJsonAsync(
            $"api/stores/{inLocationId}/vouchers/{Path(kind)}/{number}/withdraws",
            new { withdrawId = withdrawId.ToString(), amount, saleId = saleId.ToString() },
            Json,
            timeout.Token);

        // 422 er en bevidst afvisning — svaret bærer fejlteksten og
        // tilgodebeviset, der grundede den.
        if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
        {
            // The refusal body may be empty or lack fields, so the result falls back to "Afvist"
            // with no voucher.
            var refusal = await response.Content.ReadFromJsonAsync<Refusal>(Json, timeout.Token);
            return new VoucherResult(refusal?.Voucher, refusal?.Error ?? "Afvist");
        }

        response.EnsureSuccessStatusCode();
        return new VoucherResult(await response.Content.ReadFromJsonAsync<Voucher>(Json, timeout.Token), null);
    }

    /// <summary>
    /// Shared by withdraw and gift card sale refusals; both fields are nullable because the server
    /// may omit either.
    /// </summary>
    private sealed record Refusal(string? Error, Voucher? Voucher);

    /// <summary>
    /// Fjerner en hævning, der ikke blev brugt.
    /// </summary>
    public async Task DiscardWithdrawAsync(Guid withdrawId)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.DeleteAsync($"api/stores/{inLocationId}/withdraws/{withdrawId}", timeout.Token);

        // Allerede slettet er det samme som slettet — en gentagelse må ikke falde over 404.
        if (response.StatusCode != HttpStatusCode.NotFound)
        {
            response.EnsureSuccessStatusCode();
        }
    }

    /// <summary>
    /// Udsteder et tilgodebevis for en bon.
    /// </summary>
    public async Task<Voucher> IssueCouponAsync(Guid couponId, decimal amount, Guid saleId, string description)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.PostAsJsonAsync(
            $"api/stores/{inLocationId}/refundcoupons",
            new { couponId = couponId.ToString(), amount, saleId = saleId.ToString(), description },
            Json,
            timeout.Token);

        response.EnsureSuccessStatusCode();
        // The null-forgiving operator assumes a success response always has a body; a "null" body
        // would reach the caller as null.
        return (await response.Content.ReadFromJsonAsync<Voucher>(Json, timeout.Token))!;
    }

    /// <summary>
    /// Sælger gavekortet. Et afvist salg (422) bærer fejlteksten og kortet med hjem.
    /// </summary>
    public async Task<VoucherResult> SellGiftCardAsync(Guid cardId, GiftCardType type, decimal amount, Guid saleId, long? number)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.PostAsJsonAsync(
            $"api/stores/{inLocationId}/giftcards",
            new { cardId = cardId.ToString(), typeId = type.TypeId, amount, isRecurrent = type.IsMultipleWithdrawsAllowed, saleId = saleId.ToString(), number },
            Json,
            timeout.Token);

        // Same refusal handling as WithdrawAsync: a 422 returns the error text instead of
        // throwing.
        if (response.StatusCode == HttpStatusCode.UnprocessableEntity)
        {
            var refusal = await response.Content.ReadFromJsonAsync<Refusal>(Json, timeout.Token);
            return new VoucherResult(refusal?.Voucher, refusal?.Error ?? "Afvist");
        }

        response.EnsureSuccessStatusCode();
        return new VoucherResult(await response.Content.ReadFromJsonAsync<Voucher>(Json, timeout.Token), null);
    }

    /// <summary>
    /// Fjerner et solgt gavekort igen. Allerede væk er som væk.
    /// </summary>
    public async Task DiscardGiftCardAsync(Guid cardId)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.DeleteAsync($"api/stores/{inLocationId}/giftcards/{cardId}", timeout.Token);

        // A 404 counts as already discarded, so repeating the call after a lost reply does not
        // throw.
        if (response.StatusCode != HttpStatusCode.NotFound)
        {
            response.EnsureSuccessStatusCode();
        }
    }

    /// <summary>Samme vej for et udstedt tilgodebevis.</summary>
    public async Task DiscardCouponAsync(Guid couponId)
    {
        using var timeout = new CancellationTokenSource(Timeout);
        using var response = await http.DeleteAsync($"api/stores/{inLocationId}/refundcoupons/{couponId}", timeout.Token);

        if (response.StatusCode != HttpStatusCode.NotFound)
        {
            response.EnsureSuccessStatusCode();
        }
    }

    /// <summary>
    /// Any kind other than GiftCard maps to the refund coupon path.
    /// </summary>
    private static string Path(VoucherKind kind) => kind == VoucherKind.GiftCard ? "giftcard" : "refundcoupon";
}

/// <summary>
/// Udfaldet af en hævning eller et salg: gavekortet eller tilgodebeviset,
/// og ved en afvisning fejlteksten.
/// </summary>
public sealed record VoucherResult(Voucher? Voucher, string? Error);
