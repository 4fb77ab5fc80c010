/*
 * Works with remote invoice, price, product and actor service clients resolved from an
 * IAppContainer. UpdateEanRequisitesAsync writes changed EAN and organization identifiers and a
 * requisition number onto an invoice. It then re-reads the invoice, repairs actor identifiers that
 * fail the pattern check, and requests the EAN requisition, returning its result code.
 * ResolveSalesItemPriceAsync falls through price-type, variant and product lookups to pick one
 * sales price. LoadPayerAsync turns one actor record into a payer descriptor plus a chosen email
 * address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Emails;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Validation.Guards;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using CreateInvoiceEanRequisitionResultCode = Qualara.Financial.Web.ServiceClients.CreateInvoiceEanRequisitionResultCode;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    public async Task<CreateInvoiceEanRequisitionResultCode?> UpdateEanRequisitesAsync(IAppContainer clients, int invoiceId,
        string? requisitionNumber, EanRequisites? before, EanRequisites? after)
    {
        IInvoiceApiServiceAsyncClient invoices = clients.Resolve<IInvoiceApiServiceAsyncClient>();

        // The EAN update is sent only when both snapshots exist and the != operator reports a
        // change, so a null on either side skips it. Customer fields are always sent, trimmed,
        // with null turned into an empty string. Other-payer fields are sent as null when
        // after.HasOtherPayer is false.
        if (before != null && after != null && after != before)
            (await invoices.UpdateInvoiceAsync(new UpdateInvoiceCommand
            {
                EntityId = invoiceId,
                ModelUpdates =
                [
                    new SetInvoiceEanRequisitesUpdate
                    {
                        CustomerEan = Optional.ToOptional((after.CustomerEan ?? "").Trim()),
                        CustomerOrganizationIdentifier = Optional.ToOptional((after.CustomerCvr ?? "").Trim()),
                        OtherPayerEan = after.HasOtherPayer ? Optional.ToOptional((after.OtherPayerEan ?? "").Trim()) : null,
                        OtherPayerOrganizationIdentifier = after.HasOtherPayer ? Optional.ToOptional((after.OtherPayerCvr ?? "").Trim()) : null,
                    },
                ],
            })).UnwrapValue();

        // The requisition number goes in a separate command and only for non-blank input, so a
        // blank argument leaves the stored number untouched.
        if (!string.IsNullOrWhiteSpace(requisitionNumber))
        {
            (await invoices.UpdateInvoiceAsync(new UpdateInvoiceCommand
            {
                EntityId = invoiceId,
                ModelUpdates =
                [
                    new ChangeInvoiceModelUpdate
                    {
                        RequisitionNumber = new Optional<string> { Value = requisitionNumber!.Trim() },
                    },
                ],
            })).UnwrapValue();
        }

        // The invoice is re-read after the updates so the checks below see the stored state,
        // including a requisition number set on an earlier call. A missing invoice throws.
        Invoice invoice = (await invoices.GetInvoiceAsync(new GetInvoiceRequest { Id = invoiceId }))
            .UnwrapValue().GetValueOrDefault() ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));

        // Without a stored requisition number, nothing is repaired or requested and the method
        // returns null instead of a result code.
        if (string.IsNullOrWhiteSpace(invoice.RequisitionNumber)) return null;

        Regex cvr = new(CoreValidationConstants.CvrPattern);

        // A value passes only when it is non-empty after trimming and matches the CvrPattern
        // regex, so null and whitespace fail.
        bool hasValidEan(string? value)
        {
            string trimmed = value?.Trim() ?? "";
            return trimmed.Length > 0 && cvr.IsMatch(trimmed);
        }

        // Because && binds tighter than ||, repair runs when the customer's organization
        // identifier fails, or when an other payer with an ActorId fails. An other payer without
        // an ActorId is never checked.
        bool needsRepair = !hasValidEan(invoice.Customer?.OrganizationIdentifier)
            || invoice.OtherPayer?.ActorId is int && !hasValidEan(invoice.OtherPayer.OrganizationIdentifier);

        if (needsRepair)
            (await invoices.RepairInvoiceAsync(new RepairInvoiceCommand
                {
                    InvoiceId = invoiceId,
                    PartsToRepair = InvoicePartsToRepair.ActorsOrganizationIdentifier | InvoicePartsToRepair.ActorsEan,
                }))
                .EnsureSuccess();

        // The requisition is requested only after the updates and any repair have been sent for
        // this invoice.
        Response<Qualara.Financial.Web.ServiceClients.CreateInvoiceEanRequisitionResult> pdf = await clients
                .Resolve<IInvoiceEanRequisitionApiServiceAsyncClient>()
                .CreateInvoiceEanRequisitionAsync(new CreateInvoiceEanRequisitionCommand { InvoiceId = invoiceId });
        return pdf.UnwrapValue().Code;
    }

    /// <summary>
    /// Tries the price type first, then the variant, then the product. Example: priceTypeId 3 with
    /// no SalesPrice for the unit and variantId 7 returns variant 7's price. With no variant id,
    /// the product's price is returned instead.
    /// </summary>
    public static async Task<decimal?> ResolveSalesItemPriceAsync(IAppContainer clients, int ouId,
        int? priceTypeId, int productId, int? variantId)
    {
        if (priceTypeId != null)
        {
            int typeId = priceTypeId.Value;
            GetProductSalesPriceResult? price = (await clients.Resolve<ISalesPriceApiServiceAsyncClient>()
                .GetProductSalesPricesAsync(new GetProductSalesPricesRequest
                {
                    OrganizationalUnitId = Optional.ToOptional(ouId),
                    ProductId = productId,
                    SalesPriceTypesIds = [typeId],
                })).UnwrapValue().FirstOrDefault()?.GetValueOrDefault();
            // Only a non-null SalesPrice on the first result returns here. Otherwise control falls
            // through to the variant or product lookup.
            if (price?.SalesPrice is { } amount) return amount.Amount;
        }

        if (variantId != null)
        {
            decimal? price = (await clients.Resolve<IProductVariantApiServiceAsyncClient>()
                .GetProductVariantInfoAsync(new GetProductVariantInfoRequest
                {
                    Id = variantId.Value,
                })).UnwrapValue().GetValueOrDefault()?.SalesPrice;
            // The variant price is returned even when null, so the product price is never
            // consulted once a variant id is given.
            return price;
        }

        decimal? productPrice = (await clients.Resolve<IProductApiServiceAsyncClient>()
            .GetProductInfoAsync(new GetProductInfoRequest
            {
                Id = productId,
            })).UnwrapValue().GetValueOrDefault()?.SalesPrice;
        return productPrice;
    }

    private static async Task<(CustomerDescriptor Payer, string? Email)> LoadPayerAsync(IAppContainer clients, int payerId)
    {
        // Asks for the field set, emails and EAV fields in one call. An empty result throws
        // instead of returning a partial payer.
        Actor actor = (await clients.Resolve<IActorApiServiceAsyncClient>()
            .GetActorsAsync(new GetActorsRequest
            {
                Ids = Optional.ToOptional<IList<int>>(new List<int> { payerId }),
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Fields,
            })).UnwrapValue().FirstOrDefault() ?? throw new InvalidOperationException(Texts.L("Kunden findes ikke længere i Sapera"));

        List<EavFieldValue> fields = (actor.EavFields ?? new List<ActorEavFieldValue>())
            .Select(it => it.EavFieldValue)
            .Where(it => it?.Field != null)
            .ToList();

        IList<ActorEmail> emails = actor.Emails ?? new List<ActorEmail>();
        // Prefers an invoice email, then a primary one, then any email. An empty or null list
        // yields null.
        ActorEmail? email = emails.FirstOrDefault(it => it.Kind == EmailKind.Invoice)
            ?? emails.FirstOrDefault(it => it.Kind == EmailKind.Primary)
            ?? emails.FirstOrDefault();

        string? organizationName = actor.OrganizationFieldset?.OrganizationName;
        // A non-empty organization name wins. Otherwise first and last names are joined and
        // trimmed, so both names null gives an empty string.
        string name = organizationName is { Length: > 0 }
            ? organizationName
            : (actor.PersonFieldset?.FirstName + " " + actor.PersonFieldset?.LastName).Trim();

        // Identification comes from the first EAV field of number-series type, and Ean from the
        // first field whose SystemName is "EAN". Either is null when no such field exists.
        CustomerDescriptor payer = new()
        {
            ActorId = payerId,
            FullName = name,
            Identification = fields.FirstOrDefault(it => it.Field is EavNumberSeriesField)?.StringValue,
            FirstName = actor.PersonFieldset?.FirstName,
            LastName = actor.PersonFieldset?.LastName,
            OrganizationName = actor.OrganizationFieldset?.OrganizationName,
            OrganizationIdentifier = actor.OrganizationFieldset?.OrganizationalIdentifier,
            Ean = fields.FirstOrDefault(it => it.Field.SystemName == "EAN")?.StringValue,
        };

        return (payer, Blank(email?.Email?.Address));
    }
}
