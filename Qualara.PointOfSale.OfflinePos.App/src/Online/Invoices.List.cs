using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Optional = Qualara.Core.Contract.Api.Optional;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    public async Task<IReadOnlyList<InvoiceListItem>> ListAsync(
        string search,
        IReadOnlyList<int>? states = null,
        int? customerId = null,
        int? productInstanceId = null,
        int? originalInvoiceId = null,
        int? salesOrderId = null,
        int? productId = null)
    {
        var result = new List<InvoiceListItem>();
        var offset = 0;
        // The cap is checked before each request, so at most MaxListed divided by PageSize pages
        // are fetched, rounded up; the final page may push the result past MaxListed by up to
        // PageSize minus one rows.
        while (offset < MaxListed)
        {
            // The lambda reads offset when it runs, so each iteration requests the page at the
            // current offset.
            var page = await registerAccess.Session.CallAsync(async clients =>
            {
                var query = new GetInvoicesPageRequest
                {
                    Offset = offset,
                    Count = PageSize,
                    SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim()),
                    StatesToInclude = states is not { Count: > 0 }
                        ? null
                        : Optional.ToOptional<IList<InvoiceState>>(states.Select(it => (InvoiceState)it).ToList()),
                    CustomerId = customerId is { } customer ? Optional.ToOptional(customer) : null,
                    SalesOrderId = salesOrderId is { } salesOrder ? Optional.ToOptional(salesOrder) : null,
                    ProductInstanceIds = productInstanceId is { } instance
                        ? Optional.ToOptional<IList<int>>(new List<int>(1) { instance })
                        : null,
                    OriginalInvoiceId = originalInvoiceId is { } original ? Optional.ToOptional(original) : null,
                    ProductIds = productId is { } product
                        ? Optional.ToOptional<IList<int>>(new List<int>(1) { product })
                        : null,
                };
                return (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
                    .GetInvoicesPageAsync(query)).UnwrapValue().Entries;
            }, nameof(ListAsync));
            result.AddRange(page.Select(Item));
            // A short page means the service has no more entries; a full page is followed by
            // another request even if it turns out empty.
            if (page.Count < PageSize)
            {
                break;
            }
            offset += PageSize;
        }
        return result;
    }

    /// <summary>
    /// Maps one service invoice to a list row, turning blank strings into null so the row shows no
    /// empty labels.
    /// </summary>
    private static InvoiceListItem Item(Invoice it)
    {
        var operatorId = it.Operator?.UserId;
        var item = new InvoiceListItem(
            it.Id,
            !string.IsNullOrWhiteSpace(it.Identifier) ? it.Identifier : it.NumericIdentifier.ToString(System.Globalization.CultureInfo.InvariantCulture),
            it.Customer?.ActorId,
            it.Customer?.FullName,
            it.InvoiceDate,
            it.PaymentDueDate,
            it.TotalAmount,
            it.TotalAmountExcludeVat,
            it.RemainingAmount,
            it.State,
            Texts.L(StateNames.GetValueOrDefault(it.State, it.State.ToString())),
            string.IsNullOrWhiteSpace(it.Subject) ? null : it.Subject,
            string.IsNullOrWhiteSpace(it.CustomerReferenceNumber) ? null : it.CustomerReferenceNumber,
            it.IsCreditNote,
            it.PaymentInProgressAmount)
        {
            OrganizationalUnitId = it.OrganizationalUnitId,
            ProductInstance = string.IsNullOrWhiteSpace(it.ProductInstance?.DisplayValue)
                ? null
                : it.ProductInstance.DisplayValue,
            CreatedAt = it.CreatedInfo?.ModifiedAt,
            OperatorUserId = operatorId > 0 ? operatorId : null,
            DeliveredBy = DeliveredByText(it.DeliveredBy),
            IsPaymentBlocked = it.IsPaymentBlocked,
            IsAccountingBookingFailed = it.AccountingProcessingState == AccountingProcessingState.Failed,
            BookingError = string.IsNullOrWhiteSpace(it.AccountingBookingErrorMessage)
                ? null
                : it.AccountingBookingErrorMessage,
            AppendixNumber = it.AccountingAppendixNumber,
            SalesOrders = (it.InvoiceItems ?? new List<InvoiceItem>())
                .Select(item => item.SalesOrderItemReference?.SalesOrderIdentifier)
                .OfType<string>()
                .Where(number => number.Length > 0)
                .Distinct()
                .OrderByDescending(number => number, StringComparer.Ordinal)
                .ToList() is { Count: > 0 } salesOrders
                    ? string.Join(", ", salesOrders)
                    : null,
            IsBasedOnSubscription = it.SubscriptionHistoricRecords is { Count: > 0 },
            EPayState = it.InvoiceEPayPayment?.State switch
            {
                null => null,
                InvoicePaymentStateKind.Created => Texts.L("Oprettet"),
                InvoicePaymentStateKind.Captured => Texts.L("Opkrævet"),
                _ => Texts.L("Flyttet til en anden faktura"),
            },
            EPayCapturedBy = it.InvoiceEPayPayment?.CapturedByKind switch
            {
                InvoicePaymentCapturedBy.Sapera => "Sapera",
                InvoicePaymentCapturedBy.Manually => Texts.L("Manuelt"),
                _ => null,
            },
            EPayTransactionId = it.InvoiceEPayPayment?.EPayTransactionId,
        };
        return item;
    }

    /// <summary>
    /// The kind is a flag set; each set flag adds its label, e.g. Printed and Emailed give
    /// "Udskrevet, E-mail" in that fixed order. No matching flag yields null.
    /// </summary>
    private static string? DeliveredByText(InvoiceDeliveredByKind kind)
    {
        var names = new[]
        {
            (InvoiceDeliveredByKind.Printed, "Udskrevet"),
            (InvoiceDeliveredByKind.Emailed, "E-mail"),
            (InvoiceDeliveredByKind.Downloaded, "Downloadet"),
            (InvoiceDeliveredByKind.Ean, "EAN"),
            (InvoiceDeliveredByKind.Historical, "Historisk"),
        }
            .Where(it => kind.HasFlag(it.Item1))
            .Select(it => Texts.L(it.Item2))
            .ToList();
        return names.Count == 0 ? null : string.Join(", ", names);
    }

    /// <summary>
    /// Values are translation keys; they are translated when a row is built, so the shown text
    /// follows the current language.
    /// </summary>
    private static readonly Dictionary<InvoiceState, string> StateNames = new()
    {
        [InvoiceState.Draft] = Texts.K("Kladde"),
        [InvoiceState.AccountingBookingInProgress] = Texts.K("Bogføres"),
        [InvoiceState.Booked] = Texts.K("Bogført"),
        [InvoiceState.PaymentInProgress] = Texts.K("Ikke udlignet"),
        [InvoiceState.Discarded] = Texts.K("Annulleret"),
        [InvoiceState.Paid] = Texts.K("Betalt"),
        [InvoiceState.Historical] = Texts.K("Konverteret"),
        [InvoiceState.BookingStarted] = Texts.K("Bogføring startet"),
        [InvoiceState.BookingFailed] = Texts.K("Bogføring fejlede"),
    };

    private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");
}
