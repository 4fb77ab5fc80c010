using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.Web.ServiceClients;

using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Pre-printed exchange labels, looked up and taken in the back office.</summary>
public sealed class PreprintedExchangeLabels(RegisterAccess access, TimeProvider time)
{
    /// <summary>Looks the label up in the back office and takes it — by its number or its numeric identifier.</summary>
    public Task<LineExchangeLabel> TakeAsync(string number) => access.Session.CallAsync(async clients =>
    {
        var service = clients.Resolve<IExchangeLabelApiServiceAsyncClient>();
        // Leading and trailing spaces from the scan or keyboard are dropped before matching.
        var code = number.Trim();
        // At most ten matches are fetched, and only an exact match counts: the identifier ignoring
        // case, or the numeric identifier as typed. A partial match is never taken.
        var match = (await service.LookupExchangeLabelsAsync(new() { Pattern = code, MaxOptions = 10 })).UnwrapValue()
            .FirstOrDefault(it => string.Equals(it.Identifier, code, StringComparison.OrdinalIgnoreCase)
                                  || it.ExchangeLabel.NumericIdentifier.ToString() == code)
            ?? throw new InvalidOperationException(LF("Byttemærket {0} findes ikke", code));

        // The lookup result carries no return or sale state, so the full model is fetched before
        // the label is checked.
        var model = (await service.GetExchangeLabelModelAsync(new() { Id = match.Id })).UnwrapValue().UnwrapValue();
        // A label already used for a return, or already on a sale, is refused so one label is
        // never taken twice.
        if (model.ExchangeLabel.IsReturned)
            throw new InvalidOperationException(LF("Byttemærket {0} er allerede brugt til en returnering", model.Identifier));
        if (model.SaleItem is not null)
            throw new InvalidOperationException(LF("Byttemærket {0} sidder allerede på et salg", model.Identifier));

        // A label without an activation date is activated as of today.
        if (model.ExchangeLabel.ActivationDate is null)
            (await service.FillExchangeLabelAsync(new()
            {
                ExchangeLabelId = model.Id,
                ActivationDate = new DateTimeOffset(time.GetLocalNow().Date).ToOptional(),
            })).EnsureSuccess();

        // The label is returned only after activation succeeds; a failed activation throws
        // instead.
        return new LineExchangeLabel(model.Id, model.Identifier);
    });
}
