/*
 * Resolves a typed or scanned exchange label number to the sold line it covers. It returns the
 * product, quantity, unit price paid and references that are needed to book a return. A pattern
 * search finds the exact label, and its full model is then loaded. Checks run in order and reject
 * labels that are unused, unsold, without a quantity, already returned or expired, each with its
 * own message.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Core;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.Web.ServiceClients;
using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

/// <summary>
/// Byttemærket det returnerede er påsat, slås op — for slet ikke at blive solgt eller allerede
/// returneret, og for sine egne tal: det nye salg skal kunne kendes på, hvad det giver tilbage,
/// uden at Sapera bli' kaldt.
/// </summary>
public sealed record ExchangeLabelReturn(
    int ProductId,
    int? VariantId,
    decimal Quantity,
    decimal UnitPricePaid,
    string SaleNumber,
    int SaleItemId,
    int LabelId,
    string LabelNumber);

public sealed class ExchangeLabelReturns
{
    private readonly RegisterAccess access;

    public ExchangeLabelReturns(RegisterAccess access) => this.access = access;

    /// <summary>Slår et byttemærke op ud fra dets nummer.</summary>
    public async Task<ExchangeLabelReturn> FindAsync(string number)
        => await this.access.Session.CallAsync(async clients =>
            {
                var service = clients.Resolve<IExchangeLabelApiServiceAsyncClient>();
                // Trimming keeps stray whitespace around a scanned number from defeating the exact
                // comparison below.
                var code = number.Trim();

                // The pattern search may return near matches and yields at most 10 entries. A
                // label that is not among them counts as missing.
                var labels = (await service.LookupExchangeLabelsAsync(new LookupExchangeLabelsRequest { Pattern = code, MaxOptions = 10 })).UnwrapValue();
                // A hit is an entry whose identifier equals the code ignoring case, or whose
                // numeric identifier written in invariant digits equals it.
                var hit = labels.FirstOrDefault(it =>
                    string.Equals(it.Identifier, code, StringComparison.OrdinalIgnoreCase)
                    || it.ExchangeLabel.NumericIdentifier.ToString(System.Globalization.CultureInfo.InvariantCulture) == code)
                    ?? throw new InvalidOperationException(LF("Byttemærket {0} findes ikke", code));

                var model = (await service.GetExchangeLabelModelAsync(new GetExchangeLabelModelRequest { Id = hit.Id })).UnwrapValue().UnwrapValue();
                var label = model.ExchangeLabel;
                // Besides checking the flag, the patterns bind the sold line and its sale for use
                // below, so a used label without them is rejected too.
                if (!label.IsUsed || model.SaleItem is not { } line || model.Sale is not { } origin)
                    throw new InvalidOperationException(LF("Byttemærket {0} sidder ikke på en solgt linje", model.Identifier));

                if (!label.IsSold)
                    throw new InvalidOperationException(LF("Byttemærket {0} er ikke solgt endnu", model.Identifier));
                if (label.Quantity is null or <= 0)
                    throw new InvalidOperationException(LF("Byttemærket {0} har intet antal", model.Identifier));
                if (label.IsReturned)
                    throw new InvalidOperationException(LF("Byttemærket {0} er allerede returneret (salg {1})", model.Identifier, model.ReturnSale?.Identifier ?? ""));
                if (model.IsExpired)
                    throw new InvalidOperationException(LF("Byttemærket {0} udløb {1:dd-MM-yyyy}", model.Identifier, label.ValidToDate?.ToLocalTime()));

                // Stykprisen den solgte linje bar.
                var paid = line.Quantity == 0 ? line.Price : Math.Round((line.Amount - line.GlobalDiscountPartAmount) / line.Quantity, 2, MidpointRounding.AwayFromZero);
                // Quantity comes from the label, not the line. Paid is the line amount minus its
                // global discount part, divided by quantity and rounded to 2 decimals away from
                // zero. For example, amount 300, discount part 30 and quantity 3 give 90.00, and a
                // zero-quantity line falls back to its Price.
                return new ExchangeLabelReturn(line.InventoryData.ProductId, line.InventoryData.VariantId, label.Quantity.Value, paid, origin.Identifier, line.Id, model.Id, model.Identifier);
            }, nameof(FindAsync));
}
