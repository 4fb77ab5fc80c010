/*
 * Releases server-side holds before the sale itself is changed. Online payments and gift cards are
 * discarded through the voucher client, and sales orders are released through the document client.
 * A payment or line is removed from the SaleSession only after its server calls succeed.
 * HttpRequestException and TaskCanceledException are caught and reported as false, and other
 * exceptions propagate. ReleaseAllAsync reuses RemoveAsync and RemoveLineAsync.
 */
using System.Net.Http;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

// Uvolňuje na serveru rezervace online plateb, dárkových karet a objednávek.
// Když zrušení na server nedojde, vrátí false a prodej zůstane beze změny.
public sealed class OnlinePaymentReleaser(VoucherClient vouchers, DocumentClient documents)
{
    public async Task<bool> RemoveAsync(SaleSession sale, SalePayment payment)
    {
        // Payments that are not online are removed without any server call.
        if (payment.IsOnline && !await ReleaseAsync(payment))
        {
            return false;
        }

        sale.RemovePayment(payment);
        return true;
    }

    // Zruší rezervaci, než pokladní položku smaže.
    public async Task<bool> RemoveLineAsync(SaleSession sale, BasketLine line)
    {
        try
        {
            if (line.GiftCard is { } card)
            {
                await vouchers.DiscardGiftCardAsync(card.CardId);
            }

            // Objednávka se uvolní, až když se maže její poslední řádek.
            if (line.SalesOrder is { } order &&
                sale.Lines.Count(it => it.SalesOrder?.OrderId == order.OrderId) == 1)
            {
                await documents.ReleaseSalesOrderAsync(order.OrderId, sale.SaleId);
            }
        }
        catch (Exception exception) when (
            exception is HttpRequestException or TaskCanceledException)
        {
            return false;
        }

        // Reached only when every server call in the try above has completed.
        sale.Remove(line);
        return true;
    }

    // Při zrušení prodeje se uvolní online platby, dárkové karty i objednávky.
    public async Task<bool> ReleaseAllAsync(SaleSession sale)
    {
        // The first failure stops the loop. Items released before it stay released on the server,
        // and the rest are left untouched.
        foreach (var payment in sale.OnlinePayments)
        {
            if (!await RemoveAsync(sale, payment))
            {
                return false;
            }
        }

        foreach (var line in sale.GiftCardLines)
        {
            if (!await RemoveLineAsync(sale, line))
            {
                return false;
            }
        }

        try
        {
            // Unlike RemoveLineAsync, this step does not check how many lines reference the order.
            // It makes one release call per entry in SalesOrders.
            foreach (var order in sale.SalesOrders)
            {
                await documents.ReleaseSalesOrderAsync(order.OrderId, sale.SaleId);
            }
        }
        catch (Exception exception) when (
            exception is HttpRequestException or TaskCanceledException)
        {
            return false;
        }

        return true;
    }

    private async Task<bool> ReleaseAsync(SalePayment payment)
    {
        try
        {
            // Issued refund coupons are discarded as coupons, and every other online kind is
            // discarded as a withdrawal. ExternalId is read with .Value without a null check, so
            // it has to be set.
            if (payment.Kind == PaymentKind.RefundCouponIssued)
            {
                await vouchers.DiscardCouponAsync(payment.ExternalId!.Value);
            }
            else
            {
                await vouchers.DiscardWithdrawAsync(payment.ExternalId!.Value);
            }

            return true;
        }
        catch (Exception exception) when (
            exception is HttpRequestException or TaskCanceledException)
        {
            return false;
        }
    }
}
