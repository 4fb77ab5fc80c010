/*
 * Reads invoices, their lines, payers, linked sales orders and history through service clients,
 * and turns them into view records. It also sends header changes, payer changes, project and order
 * links, profile lines and printable files back through the same clients. Every method is static
 * and takes the container, resolving a client for each call, so the methods share no state of
 * their own. Most responses go through UnwrapValue or UnwrapValues, and problems the code detects
 * itself surface as InvalidOperationException with a localized message. Text values pass through
 * Blank, which turns empty or whitespace strings into null and trims the rest, so callers compare
 * and show null rather than blanks.
 */
using System;

using System.Collections.Generic;

using System.Globalization;

using System.Linq;

using System.Threading.Tasks;

using Qualara.PointOfSale.OfflinePos.Store.Localization;

using Qualara.Accounting.Web.ServiceClients;

using Qualara.Actors.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api.Entity;

using Qualara.Core.Contract.Api.Optional;

using Qualara.Core.Contract.Api.Response.Result;

using Qualara.Core.Container;

using Qualara.Financial.Web.ServiceClients;

using Qualara.Scheduling.Web.ServiceClients;

using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Read and update on the invoices of the matched Sapera database (touch).</summary>
public sealed partial class Invoices
{
    /// <summary>The invoice with the lines, converted through the outgoing VAT actions.</summary>
    public static async Task<InvoiceDetail?> GetInvoiceAsync(IAppContainer clients, Int32 invoiceId)
    {
        // Loads the invoice together with its items and its InvoiceEPayPayment in one call,
        // because the lines and HasUncollectedPayment below read both.
        var response = await clients
            .Resolve<IInvoiceApiServiceAsyncClient>()
            .GetInvoiceAsync(new GetInvoiceRequest
            {
                Id = invoiceId,
                PropertiesToLoad = InvoiceProperties.Items | InvoiceProperties.InvoiceEPayPayment
            });
        // A missing invoice throws rather than returning null, so despite the nullable return type
        // this method either returns a detail or throws.
        var invoice = response.UnwrapValue().GetValueOrDefault()
            ?? throw new InvalidOperationException(Texts.L("Fakturaen findes ikke længere i Sapera"));
        // Lines keep the server's Order sequence, and a null item list gives no lines. The
        // discount argument is AmountBeforeDiscount minus Amount, so 120 − 100 gives 20.
        // IsPaidByCustomer is false only when contra-account settings carry both an action code
        // and a part sale stock account number. LocationId is kept only above zero. Db is
        // AmountWithoutVat, less VatAmount when HasUsedVat, less cost times quantity, rounded to
        // two places away from zero: net 100, no used VAT, cost 30, quantity 2 gives 40.00. Here a
        // missing cost counts as zero, while Profit returns null for it.
        var lines = (invoice.InvoiceItems ?? [])
            .OrderBy(it => it.Order)
            .Select(it => new InvoiceLine(it.InventoryItemData?.DisplayName ?? "", it.Quantity, it.Price, it.AmountBeforeDiscount - it.Amount, it.Amount, it.VatAmount)
            {
                Id = it.Id,
                PublicNote = Blank(it.PublicNoteSource ?? it.PublicNote),
                InternalNote = Blank(it.InternalNoteSource ?? it.InternalNote),
                ProductId = it.InventoryItemData?.ProductId,
                InstanceId = it.InventoryItemData?.InstanceId,
                ActionCodeId = it.ContraAccountSettings?.ActionCodeId,
                CostInstanceId = it.ContraAccountSettings?.CostProductInstanceId,
                CostInstanceText = Blank(it.ContraAccountSettings?.CostProductInstanceDisplayName),
                CostPrice = it.InventoryItemData?.CostPrice,
                Inventory = it.InventoryItemData,
                IsPaidByCustomer = it.ContraAccountSettings is not { ActionCodeId: not null, PartSaleStockAccountNumber: not null },
                Uuid = it.Uuid,
                FixedGroup = it.FixedPriceGroup?.Number,
                VariantId = it.InventoryItemData?.VariantId,
                LocationId = it.Location is { LocationId: > 0 } l ? l.LocationId : null,
                LocationName = Blank(it.Location?.DisplayName),
                AmountWithoutVat = it.AmountWithoutVat,
                Db = it.IsProductInstancePurchase || it.InventoryItemData is null || it.InventoryItemData.ShouldBeExcludedFromDbDg
                    ? null
                    : Math.Round(it.AmountWithoutVat - (it.HasUsedVat ? it.VatAmount : 0m) - it.InventoryItemData.CostPrice.GetValueOrDefault() * it.Quantity, 2, MidpointRounding.AwayFromZero)
            })
            .ToList();
        // Stays null for the default currency, so the detail then carries neither a currency code
        // nor a rate.
        String? currency = null;
        if (invoice.Currency?.CurrencyId is { } currencyId)
        {
            // Looks up the one currency by id only to learn its ISO code and whether it is the
            // default; an empty response leaves currency null.
            var one = (await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new GetCurrenciesRequest
            {
                Ids = new List<Int32> { currencyId }.ToOptional()
            })).UnwrapValues().FirstOrDefault();
            if (one is { IsDefault: false })
                currency = one.IsoCode;
        }
        // HasUncollectedPayment needs an InvoiceEPayPayment whose captured amount is exactly zero.
        // CanSendEan falls back to the other payer's EAN only when the customer's is null, not
        // when it is blank, and it also needs a line with a product id above zero. EanSent only
        // checks that a requisition id exists. CanMoveToDraft needs state Open or Ready together
        // with booking state Transferred or Normal. Contact persons and requestors pass through
        // Contact, which may turn them into null.
        InvoiceDetail? detail = new InvoiceDetail(lines, currency, currency is null ? null : invoice.Currency?.Rate)
        {
            HasUncollectedPayment = invoice.InvoiceEPayPayment is { CapturedAmount: 0m },
            CanSendEan = !String.IsNullOrWhiteSpace(invoice.Customer?.Ean ?? invoice.OtherPayer?.Ean)
                         && (invoice.InvoiceItems ?? []).Any(it => it.InventoryItemData?.ProductId is > 0),
            EanSent = invoice.EanRequisitionId is not null,
            Ean = new EanRequisites(
                Blank(invoice.Customer?.Ean),
                Blank(invoice.Customer?.OrganizationIdentifier),
                invoice.OtherPayer?.ActorId is not null,
                Blank(invoice.OtherPayer?.Ean),
                Blank(invoice.OtherPayer?.OrganizationIdentifier)),
            Header = new InvoiceHeader(invoice.InvoiceDate, invoice.PaymentDueDate, Blank(invoice.CustomerReferenceNumber), Blank(invoice.RequisitionNumber), Blank(invoice.PublicNoteSource ?? invoice.PublicNote), Blank(invoice.InternalNoteSource ?? invoice.InternalNote))
            {
                IsExemptVat = invoice.IsExemptVat,
                IsCostPriceInvoice = invoice.IsCostPriceInvoice,
                PaymentTerm = Blank(invoice.PaymentTerm?.Identifier),
                OrganizationalUnitId = invoice.OrganizationalUnitId,
                Subject = Blank(invoice.Subject),
                CurrencyId = invoice.Currency?.CurrencyId,
                Email = Blank(invoice.Email),
                Phone = Blank(invoice.PhoneNumber),
                ContactPerson = Contact(invoice.ContactPerson),
                Requestor = Contact(invoice.Requestor),
                OtherPayer = invoice.OtherPayer?.ActorId is { } actorId ? new InvoiceContact(actorId, invoice.OtherPayer.FullName ?? "") : null
            },
            CanMoveToDraft = invoice.State is InvoiceState.Open or InvoiceState.Ready
                             && invoice.BookingState is InvoiceBookingState.Transferred or InvoiceBookingState.Normal
        };
        return detail;
    }

    /// <summary>Saves the changed manual header fields: the payment term derives the payment due date.</summary>
    public static async Task UpdateInvoiceAsync(IAppContainer clients, Int32 invoiceId, InvoiceHeader before, InvoiceHeader after, Int32 currencyId)
    {
        // Collects one model update per changed area, so everything goes to the invoice API in a
        // single UpdateInvoiceCommand, and nothing is sent when before and after match.
        var updates = new List<IModelUpdateContract<InvoiceModificationContext>>();
        // Non-empty only when the payment term changed; it later picks the due date error text and
        // triggers CheckChangingDueDate after a save without failures.
        String payDescription = "";
        if (after.PaymentTerm != before.PaymentTerm)
        {
            // Reads all payment terms and takes the one whose identifier equals the new term. An
            // unknown or cleared term gives id 0 and a due date equal to the invoice date, cut to
            // the date part.
            var term = (await clients.Resolve<IFinancialSettingsApiServiceAsyncClient>().GetInvoicePaymentTermsAsync(new GetInvoicePaymentTermsRequest()))
                .UnwrapValues().FirstOrDefault(it => it.Identifier == after.PaymentTerm);
            updates.Add(new ChangeInvoiceHeaderSpecificFieldsModelUpdate
            {
                PaymentTermId = term?.InvoicePaymentTermId ?? 0,
                PaymentDueDate = Optional<DateTime?>.WithValue((term?.GetPaymentTermDate(after.Date) ?? after.Date).Date)
            });
            // The message carries the new due date as day.month.year, worked out the same way as
            // the PaymentDueDate sent above.
            payDescription = Texts.LF("Forfaldsdatoen skifter til {0}", term?.GetPaymentTermDate(after.Date).ToString("dd.MM.yyyy") ?? after.Date.ToString("dd.MM.yyyy"));
        }
        if (after.OrganizationalUnitId != before.OrganizationalUnitId)
        {
            // The new unit is sent only if it is among the units the service returns; a cleared or
            // unknown unit sends an empty list.
            var units = await clients.Resolve<IOrganizationalUnitApiServiceAsyncClient>().GetOrganizationalUnitsAsync(new GetOrganizationalUnitsRequest());
            updates.Add(new UpdateMainDocumentEntityReferenceModel
            {
                OrganizationalUnitIds = after.OrganizationalUnitId is { } unitId
                    && units.UnwrapValues().Any(it => it.Id == unitId)
                        ? [unitId]
                        : []
            });
        }
        // A subject change also sends an empty signature list in the same update.
        if (after.Subject != before.Subject)
            updates.Add(new UpdateMainDocumentSpecificFieldsModelUpdate
            {
                Subject = Optional<String?>.WithValue(after.Subject),
                Signatures = Optional<IList<MainDocumentSignatureStateModelUpdate>?>.WithValue([])
            });
        // Compares with the currencyId argument, not with before.CurrencyId. A cleared currency
        // sends id 0, and the rate is whatever RateTodayAsync finds for that id, possibly null.
        if (after.CurrencyId != currencyId)
            updates.Add(new ChangeCurrencyInInvoiceSpecificFieldsModelUpdate
            {
                CurrencyId = after.CurrencyId ?? 0,
                Rate = await RateTodayAsync(clients, after.CurrencyId ?? 0)
            });
        // Any change to email, phone, or the contact person's name or actor id sends all three
        // together. A contact person is then required: removing it throws before anything is sent,
        // because the updates are only posted further down.
        if (after.Email != before.Email
            || after.Phone != before.Phone
            || after.ContactPerson?.Name != before.ContactPerson?.Name
            || after.ContactPerson?.ActorId != before.ContactPerson?.ActorId)
        {
            var person = after.ContactPerson
                         ?? throw new InvalidOperationException(Texts.L("Der skal være en kontaktperson"));
            // A contact with an actor id is referenced by id alone; one without an actor id is
            // sent by name.
            updates.Add(new UpdateDocumentContactHeaderSpecificModelUpdate
            {
                Email = after.Email,
                PhoneNumber = after.Phone,
                ContactPerson = person.ActorId is { } personId
                    ? new NamedOptionalEntityReferenceModel { Id = personId }
                    : new NamedOptionalEntityReferenceModel { Name = person.Name }
            });
        }
        // Requestor and customer reference number go in one update. A requestor with an actor id
        // is sent as an "actor" reference; otherwise only its name is sent, which is null when the
        // requestor was removed.
        if (after.Requestor?.ActorId != before.Requestor?.ActorId
            || after.Requestor?.Name != before.Requestor?.Name
            || after.CustomerReferenceNumber != before.CustomerReferenceNumber)
        {
            updates.Add(new UpdateDocumentReferenceSpecificModelUpdate
            {
                Requestor = after.Requestor?.ActorId is { } requestorId
                    ? new NamedOptionalRuntimeEntityReference { Value = requestorId, Kind = "actor" }
                    : new NamedOptionalRuntimeEntityReference { Name = after.Requestor?.Name },
                CustomerReferenceNumber = after.CustomerReferenceNumber
            });
        }
        // Removing the other payer sends id 0.
        if (after.OtherPayer?.ActorId != before.OtherPayer?.ActorId)
            updates.Add(new UpdateInvoiceSpecificFieldsModelUpdate { OtherPayerId = after.OtherPayer?.ActorId ?? 0 });
        // A cleared requisition number is sent as an empty string.
        if (after.RequisitionNumber != before.RequisitionNumber)
            updates.Add(new GenerateAndChangeInvoiceNumberSpecificFieldsModelUpdate { RequisitionNumber = after.RequisitionNumber ?? "" });
        // Adds a language update that sets both the customer and the other payer language to the
        // note's language, or to Danish when none is given. When both notes change, two such
        // updates are added, and the internal note's language comes last.
        void NoteLanguages(NameLanguage? language)
        {
            language ??= NameLanguage.Danish;
            updates.Add(new SetInvoiceLanguageSpecificFieldsModelUpdate
            {
                CustomerLanguage = Optional<NameLanguage>.WithValue(language.Value),
                OtherPayerLanguage = Optional<NameLanguage?>.WithValue(language.Value)
            });
        }
        if (after.PublicNote != before.PublicNote)
        {
            NoteLanguages(after.PublicNoteLanguage);
            // The public note is sent through both SetMainDocumentEPublicNoteSpecificModelUpdate
            // and SetMainDocumentPublicNoteSpecificModelUpdate; only the second also carries the
            // note language.
            updates.Add(new SetMainDocumentEPublicNoteSpecificModelUpdate { PublicNote = after.PublicNote, PublicNotes = after.PublicNotes });
            updates.Add(new SetMainDocumentPublicNoteSpecificModelUpdate { PublicNote = after.PublicNote, NoteLanguage = after.PublicNoteLanguage, PublicNotes = after.PublicNotes });
        }
        if (after.InternalNote != before.InternalNote)
        {
            NoteLanguages(after.InternalNoteLanguage);
            // The internal note likewise goes through two updates. Only the second carries
            // PublicNoteUseInternal, and that value is sent only when the internal note text
            // changed.
            updates.Add(new SetMainDocumentEInternalNoteSpecificModelUpdate { InternalNote = after.InternalNote });
            updates.Add(new SetMainDocumentInternalNoteSpecificModelUpdate { InternalNote = after.InternalNote, PublicNoteUseInternal = after.PublicNoteUseInternal });
        }
        if (updates.Count == 0)
            return;
        // Field-level problems are read from a ChangeDetailFailures result below.
        UpdateInvoiceResult result = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new UpdateInvoiceCommand
        {
            EntityId = invoiceId,
            ModelUpdates = updates
        })).UnwrapValue();
        // When the payment term changed, any failure is reported as the single due date message in
        // place of the server's own messages. This check must therefore stay ahead of the general
        // one.
        if (!String.IsNullOrWhiteSpace(payDescription) && result is UpdateInvoiceResult.ChangeDetailFailures { ModelFailures.Count: > 0 })
            throw new InvalidOperationException(Texts.L("Forfaldsdatoen kan ikke flyttes forbi fakturadatoen"));
        // Otherwise the failure messages are joined with spaces into one exception.
        if (result is UpdateInvoiceResult.ChangeDetailFailures { ModelFailures.Count: > 0 } failures)
            throw new InvalidOperationException(String.Join(" ", failures.ModelFailures.Select(it => it.Message)));
        // Runs only after a save without failures, and only when the payment term changed.
        if (payDescription.Length > 0)
            await CheckChangingDueDate(clients, invoiceId, payDescription);
    }

    /// <summary>
    /// Returns the rate valid today for one currency id. When several rates come back the last one
    /// is used, and no rate at all gives null.
    /// </summary>
    private static async Task<Decimal?> RateTodayAsync(IAppContainer clients, Int32 currencyId)
    {
        var rates = (await clients
                .Resolve<IUnitOfValueRateApiServiceAsyncClient>()
                .GetUnitOfValueRatesAsync(new GetUnitOfValueRatesRequest
                {
                    UnitOfValueIds = new List<Int32> { currencyId },
                    ValidDate = DateTime.Today
                }))
            .UnwrapValues();

        return rates.LastOrDefault()?.Rate;
    }

    /// <summary>
    /// A changed rate or due date may cross a moment where a payment term of the invoice dates, which Sapera refuses.
    /// The change then committed without that update, and the user is told after the fact.
    /// </summary>
    private static async Task CheckChangingDueDate(IAppContainer clients, Int32 invoiceId, String description)
    {
        // Asks the service about the invoice after the change has already been saved, so a throw
        // here reports on an update that went through.
        var result = (await clients
                .Resolve<IInvoiceChangeDueDateNotRecommendedApiServiceAsyncClient>()
                .ChangeInvoiceDateTermsNotRecommendedAsync(new ChangeInvoiceDateTermsNotRecommendedCommand
                {
                    EntityId = invoiceId
                }))
            .UnwrapValue();

        // Only the Recommended result raises, with its message formatted around the due date
        // description.
        if (result is ChangeInvoiceDateTermsNotRecommendedResult.Recommended)
            throw new InvalidOperationException(Texts.LF("Forfaldsdatoen skifter ikke længere, og der skal ikke betales gebyr", description));
    }

    /// <summary>Who may be the other payer on an invoice for the customer.</summary>
    public static async Task<IReadOnlyList<InvoiceContact>> GetPayerChoicesAsync(IAppContainer clients, Int32 customerId)
    {
        ActorRelationsApiResponseDictionary relations;
        // Any exception from the relation lookup, whatever its cause, is logged with its message
        // and yields an empty choice list.
        try
        {
            relations = await clients.Resolve<IActorRelationApiServiceAsyncClient>().GetRelationsAsync(new GetActorRelationsRequest
            {
                OneSide = new ActorSideDefinition(ActorSideEntityType.Customer, customerId)
            });
        }
        catch (Exception e)
        {
            // Koble til Sapera skal virke også på en kundekonto uden relationslisten.
            PosLog.Info("Payers.Relations", e.Message);
            return [];
        }
        var result = new List<InvoiceContact>();
        // Each relation's other side becomes a contact. Relations without an actor, or whose
        // conversion gives null, are skipped, and duplicates are kept.
        foreach (var r in relations.UnwrapValue()?.Select(it => it.Value) ?? [])
        {
            var payer = r.Other.Actor?.ToContact();
            if (payer is not null)
                result.Add(payer);
        }
        return result;
    }

    /// <summary>
    /// Makes the chosen actor the other payer and sets the debt collection group found by
    /// PayerAsync, all in one update. Any result other than Updated throws, using the server's
    /// messages or a fallback text.
    /// </summary>
    public static async Task SetOtherPayerAsync(IAppContainer clients, Int32 invoiceId, Int32 payerId)
    {
        var (payer, group) = await PayerAsync(clients, payerId);
        // The group id from PayerAsync is parsed with the invariant culture; a missing or
        // non-numeric id is sent as 0.
        var response = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new UpdateInvoiceCommand
        {
            EntityId = invoiceId,
            ModelUpdates =
            [
                new UpdateInvoiceSpecificFieldsModelUpdate
                {
                    // The handling flow's second argument is false for address places and one-time
                    // addresses, and true for every other payer.
                    HandlingCustomerFlow = new HandlingInvoiceUpdateCustomerFlow(payer.ActorId, !(payer.IsAddressPlace || payer.IsOneTimeAddress), null),
                    OtherPayerId = payerId,
                    DebtCollectionActorGroupId = Int32.TryParse(group, NumberStyles.Integer, CultureInfo.InvariantCulture, out var groupId) ? groupId : 0
                }
            ]
        })).UnwrapValue();
        if (response is not UpdateInvoiceResult.Updated)
        {
            String reason = response is UpdateInvoiceResult.ChangeDetailFailures { ModelFailures.Count: > 0 } failures
                ? String.Join(" ", failures.ModelFailures.Select(it => it.Message))
                : Texts.L("Faktura-API'et ændrede ikke betaleren");
            // The message is the localized lead text, then ". ", then the reason.
            throw new InvalidOperationException(String.Format("{0}. {1}", Texts.L("Betalingen kunne ikke flyttes"), reason));
        }
    }

    /// <summary>The payer row together with the id of the collection group of its reminder scheme (null is none).</summary>
    public static async Task<(CustomerDescriptor Payer, String? Group)> PayerAsync(IAppContainer clients, Int32 payerId)
    {
        // The query also includes customers without an invoice customer group or a debt collection
        // group, so any existing customer id resolves; finding none throws.
        var payer = (await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetCustomerDescriptorsAsync(new GetCustomerDescriptorsRequest
        {
            Ids = new List<Int32> { payerId },
            IncludeWithoutInvoiceCustomerGroup = true,
            IncludeWithoutDebtCollectionGroup = true
        })).UnwrapValues().FirstOrDefault()
         ?? throw new InvalidOperationException(Texts.L("Den valgte betaler findes ikke længere"));
        // Without an actor id there are no memberships to read, so the group is null.
        if (payer.ActorId is not { } actorId)
            return (payer, null);
        // Reads the actor's entities filtered to actor groups and keeps only the memberships.
        var memberships = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorEntitiesAsync(new GetActorEntitiesRequest
        {
            TargetId = actorId,
            OtherTypes = new List<EntityKindFilter>
            {
                new EntityKindFilter(SubClientsValues.ActorGroup, new List<Int32>())
            }
        })).UnwrapValues().OfType<MembershipEntity>().ToList();
        // Prefers the debt collection scheme group with the highest id; failing that, it takes the
        // first price group that is not an invoice customer group.
        ActorGroupDescriptor? group = memberships.Where(it => it.Group.HasDebtCollectionScheme)
                                          .OrderByDescending(it => it.Group.Id)
                                          .FirstOrDefault()?.Group
                                      // A group that once was customers is not a debt collection group.
                                      ?? memberships.Where(it => it.Group.IsPriceGroup && !it.Group.IsInvoiceCustomerGroup)
                                          .Select(it => it.Group)
                                          .FirstOrDefault();
        if (group is null)
            // Without a reminder scheme a freshly opened debt collection group keeps the placeholder.
            group = (await clients.Resolve<IActorGroupApiServiceAsyncClient>().GetActorGroupDescriptorsAsync(new GetActorGroupDescriptorsRequest { IncludeOnlyHasDebtCollectionScheme = true, IncludeOnlyDescribedBy = true }))
                    .UnwrapValues().FirstOrDefault();
        // The group id is returned as an invariant-culture string, which SetOtherPayerAsync parses
        // back; no group at all gives null.
        return (payer, group?.Id.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>An EAN requisition on several invoices: the main invoice first.</summary>
    public static async Task PrintRequisitionsAsync(IAppContainer clients, IEnumerable<Int32> invoiceIds, PosFile file)
    {
        // A synchronous print: the file streams to the device instead of parking a PDF invoice in the inbox.
        await WritePdfAsync(await clients.Resolve<IInvoicesEanRequisitionImportOperationApiServiceAsyncClient>().ReadOperationFileAsync(new ExportEanRequisitionInvoicesToImportCommand
        {
            InvoiceIds = invoiceIds.Distinct().ToList()
        }), file);
    }

    /// <summary>Copies a GetResult of the text operation into an open device file handle.</summary>
    public static async Task WritePdfAsync(Response<GetResult<System.IO.Stream>> response, PosFile file)
    {
        // The using disposes the server stream once copying ends or fails.
        using var stream = response.UnwrapValue().GetValueOrDefault();
        // An empty result throws before anything is written to the file.
        if (stream is null)
            throw new InvalidOperationException(Texts.L("Ingen fil på serveren"));
        // Copies in 81920-byte chunks. Each Write gets the count actually read, so a final partial
        // chunk writes only its filled part, and reading stops at the first read that returns
        // zero.
        byte[] bytes = new byte[81920];
        int read;
        while ((read = await stream.ReadAsync(bytes.AsMemory())) > 0)
            file.Write(bytes, read);
    }

    /// <summary>A readable invoice as a PDF, written through an open device file handle.</summary>
    public static async Task PrintInvoiceAsync(IAppContainer clients, Int32 invoiceId, PosFile file) =>
        await WritePdfAsync(await clients.Resolve<IInvoiceTextOperationApiServiceAsyncClient>().GetOperationFileAsync(new InvoiceTextCommand
        {
            Invoice = new List<Int32> { invoiceId }
        }), file);

    /// <summary>The postal picture code under an invoice.</summary>
    public static async Task PrintBarcodeAsync(IAppContainer clients, Int32 invoiceId, PosFile file) =>
        await WritePdfAsync(await clients.Resolve<IInvoiceBarNoOperationApiServiceAsyncClient>().GetOperationFileAsync(new BarNoCommand
        {
            EntityId = invoiceId
        }), file);

    /// <summary>Adds the found profiles to an invoice, each into the group matching its service task.</summary>
    public static async Task AddProjectProfilesAsync(IAppContainer clients, Int32 invoiceId, IReadOnlyList<ProjectProfileMatch> profiles)
    {
        // Groups by the profile's Group, with null folded into the empty string so ungrouped
        // profiles go together; each group later becomes one create call.
        var groups = profiles.GroupBy(it => it.Group ?? "").ToList();
        // Fetches every distinct profile id in one call, then keys the results by profile id.
        ErrorModelsResponse response = await clients.Resolve<IProfileApiServiceAsyncClient>().GetProfilesAsync(new GetProfilesRequest
        {
            ProfileIds = profiles.Select(it => it.ProfileId).Distinct().ToList()
        });
        var result = response.UnwrapValue()?.ToDictionary(it => it.Value.Id, it => it.Value);
        // Read through the import interface, so that the sales item profile settings come along.
        if (result is not null && result.Any(it => it.Value.KeyData is not ProductProfileKeyData and not ProjectProfileKeyData))
        {
            // Profiles whose key data is neither ProductProfileKeyData nor ProjectProfileKeyData
            // are fetched again through the import client, and those copies replace the first ones
            // under the same id.
            var imports = (await clients.Resolve<IProfileImportApiServiceAsyncClient>().GetProfilesAsync(new GetProfilesRequest
            {
                ProfileIds = result.Where(it => it.Value.KeyData is not ProductProfileKeyData and not ProjectProfileKeyData)
                    .Select(it => it.Key)
                    .ToList()
            })).UnwrapValues();
            if (imports is not null)
                foreach (var (id, import) in imports)
                    result[id] = import;
        }
        foreach (var group in groups)
        {
            var items = new List<ProfileItemModel>();
            foreach (var profile in group)
            {
                // Ids the services did not return are skipped, and a profile listed twice in one
                // group is added twice.
                if (result is null || !result.TryGetValue(profile.ProfileId, out Profile? one))
                    continue;
                items.Add(new ProfileItemModel { ProfileId = one });
            }
            // A group with no resolved profiles makes no call.
            if (items.Count == 0)
                continue;
            // Each group makes its own call against the same invoice with default settings, and
            // the group key becomes the invoice note group; the responses are not read.
            await clients.Resolve<IInvoiceProfileApiServiceAsyncClient>().CreateProfileInvoicesAsync(new CreateProfileInvoicesCommand
            {
                Model = new ProfileInvoiceTasksModel
                {
                    ProfileInvoices = items,
                    UseDefaultSettings = true,
                    Invoices = [new InvoiceUpdateModel { Id = invoiceId }],
                    InvoiceNoteGroup = group.Key,
                    InvoiceWhenDeliveryStatus = DeliveryReadynessStatus.Undefined
                }
            });
        }
    }

    /// <summary>The external interface remembers one search word per storage key, so it is put back afterwards.</summary>
    public static async Task RememberProjectFilterTextAsync(IAppContainer clients)
    {
        // Does nothing when no search was stored; a null text is sent as an empty string.
        if (clients.Data.LastTextSearch is { } last)
            await clients.Resolve<IExtenderCoreApiServiceAsyncClient>().ChangeFilterTextAsync(last.Identifier, last.Text ?? "");
    }

    /// <summary>
    /// The history section for mobil, narrower than the full Sapera history: only real entries, newest first,
    /// with the person read through the labels and the note coming along on hovering.
    /// </summary>
    public static async Task<IReadOnlyList<InvoiceTimelineEntry>> GetTimelineAsync(IAppContainer clients, Int32 invoiceId)
    {
        // Loads all timeline entries of the invoice. The first one seeds current, so Lookup has a
        // target before the projection runs.
        var items = (await clients
                .Resolve<IInvoicesTimelineApiServiceAsyncClient>()
                .GetInvoicesTimelineAsync(new GetInvoicesTimelineRequest
                {
                    InvoiceId = invoiceId
                }))
            .UnwrapValues()
            .ToList();
        // Takes the first field on the current entry whose label kind matches.
        var current = items.FirstOrDefault();
        // Resolves the label by name and returns the display string of the matching field on
        // current, or null when there is none.
        String? Lookup(String label)
        {
            SaperaLabel target = Sapera.Labels.Lookup(label);
            return (current?.DataFields ?? [])
                .FirstOrDefault(it => it.OwnLabel.Kind == target.Kind)?
                .Value?
                .DisplayString;
        }
        // Keeps entries that have a state change, or whose creation time equals that of an
        // associated invoicing, ordering, project state or warehouse message item. The query is
        // deferred, so the Select runs item by item during ToList.
        return items
            .Where(it => it.AssociatedInvoiceStateChange is not null
                         || it.CreatedTime == it.AssociatedInvoicingMajor?.CreatedTime
                         || it.CreatedTime == it.AssociatedOrderingMajor?.CreatedTime
                         || it.CreatedTime == it.AssociatedProjectStateChange?.CreatedTime
                         || it.CreatedTime == it.AssociatedWarehouseMessageMajor?.CreatedTime)
            .Select(it =>
            {
                // Must be set before any Lookup call below, because Lookup reads fields from
                // current and not from its argument.
                current = it;
                // The person label follows the first non-null association in this order. Any other
                // entry tries the warehouse message label first, then the shipping label.
                String? who = it switch
                {
                    { AssociatedInvoiceStateChange: not null } => Lookup("INVOICE_STATE_CHANGED_BY"),
                    { AssociatedInvoicingMajor: not null } => Lookup("INVOICING_GENERATED_BY"),
                    { AssociatedOrderingMajor: not null } => Lookup("ORDERING_GENERATED_BY"),
                    { AssociatedProjectStateChange: not null } => Lookup("PROJECT_STATE_CHANGED_BY"),
                    _ => Lookup("WAREHOUSE_MESSAGE_GENERATED_BY") ?? Lookup("ABSTRACT_INVOICE_SHIPPING_GENERATED_BY")
                };
                (String? text, String? note) = it switch
                {
                    { AssociatedInvoiceStateChange: { } e } => (Sapera.Invoice(e.InvoiceState), null),
                    { AssociatedInvoicingMajor: { } e } => (Sapera.Invoice(e.EventKind), e.EventKind is InvoiceEventKind.AutomaticPanic or InvoiceEventKind.BatchPanic or InvoiceEventKind.InvoiceEventBatchOverflow ? e.Note : null),
                    { AssociatedOrderingMajor: { } e } => (String.Format("{0}. {1}: {2}", e.PositionNumber, ItemText(e.InventoryItem), e.EventKind.HasValue ? CacheDescription(e.EventKind.Value) : null), e.EventKind is OrderCacheEventKind.WasOutOfStockAtCreation ? e.Note : null),
                    { AssociatedProjectStateChange: { } e } => (Sapera.Project(e.ProjectState, true), null),
                    { AssociatedWarehouseMessageMajor: { } e } => (Sapera.Sentence(e.Sentence), null),
                    _ => (null, null)
                };
                // Notes appear only for panic and batch overflow invoicing events and for ordering
                // events that were out of stock at creation. The last flag is true for warehouse
                // message or shipping entries. Entries with neither Text nor Side are then
                // dropped, and the rest sort newest first, with ties broken by text descending.
                return new InvoiceTimelineEntry(it.CreatedTime, Blank(who), text, Blank(note), it.AssociatedWarehouseMessageMajor is not null || it.AssociatedAbstractInvoiceShippingMajor is not null);
            })
            .Where(it => it.Text is not null || it.Side is not null)
            .OrderByDescending(it => it.Time)
            .ThenByDescending(it => it.Text)
            .ToList();
    }

    /// <summary>The price below which a line sells under cost.</summary>
    public static bool SellsBelowCost(InvoiceLine line) => line.CostPrice is > 0
        && line.Inventory is { ShouldBeExcludedFromDbDg: false }
        && Profit(new InvoiceItem { InventoryItemData = line.Inventory, Quantity = line.Quantity, AmountWithoutVat = line.AmountWithoutVat, HasUsedVat = line.HasUsedVat, VatAmount = line.VatAmount }) is { } db
        && db < 0;

    /// <summary>The message for a line that sells below cost.</summary>
    public static String BelowCostMessage(InvoiceLine line) => Texts.LF(
        "{0} sælges under kostpris (DB {1}).",
        line.ItemName,
        (Profit(new InvoiceItem { InventoryItemData = line.Inventory, Quantity = line.Quantity, AmountWithoutVat = line.AmountWithoutVat, HasUsedVat = line.HasUsedVat, VatAmount = line.VatAmount }) ?? 0m).ToString("N2", Danish));

    /// <summary>The service orders pointed to from an invoice's purchase lines: the pickable ones first.</summary>
    public static async Task<IReadOnlyList<InvoiceOrderCandidate>> GetOrderCandidatesAsync(IAppContainer clients, Int32 invoiceId)
    {
        // Loads only the invoice's visibility property; a missing invoice gives no candidates.
        var invoice = (await clients.Resolve<IInvoiceApiServiceAsyncClient>()
                .GetInvoiceAsync(new GetInvoiceRequest { Id = invoiceId, PropertiesToLoad = InvoiceProperties.Visibility }))
            .UnwrapValue().GetValueOrDefault();
        if (invoice is null)
            return [];
        var items = await clients.Resolve<IInvoiceApiServiceAsyncClient>().GetInvoiceItemDescriptorsAsync(new GetInvoiceItemDescriptorsRequest
        {
            InvoiceIds = [invoiceId],
            PropertiesToLoad = InvoiceItemProperties.SalesOrderItemReference
        });
        // Collects the distinct sales order ids above zero that the invoice items reference. With
        // none, the method returns an empty list without querying any orders.
        var orderIds = (await items.IncludeAndWhereAsync(default, it => it.SalesOrderItemReference?.SalesOrderId))
            .Where(it => it is > 0)
            .Select(it => it!.Value)
            .Distinct()
            .ToList();
        if (orderIds.Count == 0)
            return [];
        // A bundled job lines up work from several orders: all of its tasks are tied into the pick.
        var visibility = invoice.Visibility.HasFabValue ? invoice.Visibility.FabValue : null;
        var orders = await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrdersAsync(new GetSalesOrdersRequest
        {
            Ids = orderIds,
            PropertiesToLoad = SalesOrderProperties.Context | SalesOrderProperties.ConnectedProject | SalesOrderProperties.OtherOrdersOnProject
        });
        var ordersValue = orders.UnwrapValues().ToList();
        // The pickable set holds the orders that pass CanPickOrder plus every other order on their
        // projects, so a sibling order counts as connected even when the invoice does not
        // reference it.
        var pickableIds = ordersValue
            .Where(CanPickOrder)
            .SelectMany(it => (it.OtherOrdersOnProject ?? []).Append(it).Select(o => o.Id))
            .Distinct()
            .ToHashSet();
        // Tasks are read only for the pickable ids.
        var tasks = await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderTaskReferenceAsync(new GetSalesOrderTaskReferenceRequest
        {
            SalesOrderIds = pickableIds.ToList(),
            // A task in status canceled takes no more part in the pick.
            TaskFilter = new TaskFilterModel { ExcludingTaskStates = [TaskStateKind.Canceled] }
        });
        // Groups task references by sales order id; an empty or missing value gives an empty map.
        var byOrder = (tasks.UnwrapValue() ?? []).GroupBy(it => it.Value.SalesOrderId).ToDictionary(it => it.Key, it => it.Select(t => t.Value).ToList());
        var result = new List<InvoiceOrderCandidate>();
        foreach (var order in ordersValue)
        {
            // Only orders the invoice references become candidates. Siblings added to the pickable
            // set serve only the connected check and the task lookup.
            String? reason = PickReason(order, visibility, pickableIds.Contains(order.Id));
            // Only tasks without a start date are listed for an order.
            result.Add(new InvoiceOrderCandidate(
                order.Id,
                Blank(order.OrderIdentifier) ?? "",
                Blank(order.OrderNumber),
                Blank(order.ExternalOrderIdentifier),
                Blank(order.OrderResponsible?.Name),
                Blank(order.Customer?.Name),
                HasOtherInvoices(order),
                (byOrder.GetValueOrDefault(order.Id) ?? [])
                    .Where(it => it.StartDate is null)
                    .Select(it => new InvoiceOrderTask(it.TaskId, it.Title, it.StartDate))
                    .ToList(),
                [],
                reason));
        }
        // With a successful task lookup, orders without a pick reason sort by their order number
        // and the rest get a "~" prefix so they group apart from them. The equality check flips which side
        // gets the prefix when the task lookup did not succeed. The comparison ignores case under
        // the current culture.
        return result.OrderBy(it => (it.PickReason is null) == tasks.IsSuccessful ? it.OrderNumber : "~" + it.OrderNumber, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    /// <summary>
    /// True when this order, or any other order on its project, carries an invoice id above zero
    /// that differs from this order's invoice id. This order on invoice 10 with a sibling on 12
    /// gives true; a sibling on 10, or one without an invoice, gives false.
    /// </summary>
    private static Boolean HasOtherInvoices(SalesOrderDescriptor order) => (order.OtherOrdersOnProject ?? []).Append(order).Any(it => it.InvoiceId is > 0 && it.InvoiceId != order.InvoiceId);

    /// <summary>
    /// Connects a project and its fitting orders to the invoice: the project goes through the invoice itself,
    /// since the order task model connects only the untouched orders pinned to an existing invoice.
    /// Existing invoices on a connected order stand unchanged.
    /// </summary>
    public static async Task AddProjectAsync(IAppContainer clients, Int32 invoiceId, Int32 projectId, IReadOnlyList<Int32> orderIds)
    {
        (await clients.Resolve<IInvoiceApiServiceAsyncClient>().UpdateInvoiceAsync(new UpdateInvoiceCommand
        {
            EntityId = invoiceId,
            ModelUpdates = [new UpdateInvoiceSpecificFieldsModelUpdate { ProjectId = projectId, ConsiderProjectContext = true }]
        })).UnwrapValue();
        // The project update runs first and its result is unwrapped; orders are changed only when
        // the list is not empty.
        if (orderIds.Count > 0)
            await clients.Resolve<ISalesOrderModelApiServiceAsyncClient>().ChangeSalesOrderTaskModelAsync(new ChangeSalesOrderTaskModelCommand
            {
                ChangeObject = new ChangeSalesOrderTaskModel { InvoiceId = invoiceId, SalesOrderIds = orderIds }
            });
    }

    /// <summary>
    /// Pins the given orders to the invoice through the sales order task model and unwraps the
    /// result.
    /// </summary>
    public static async Task PickOrdersAsync(IAppContainer clients, Int32 invoiceId, IReadOnlyList<Int32> orderIds)
    {
        (await clients.Resolve<ISalesOrderModelApiServiceAsyncClient>().ChangeSalesOrderTaskModelAsync(new ChangeSalesOrderTaskModelCommand
        {
            ChangeObject = new ChangeSalesOrderTaskModel { InvoiceId = invoiceId, SalesOrderIds = orderIds }
        })).UnwrapValue();
    }

    /// <summary>
    /// Returns null when the order can be picked, and otherwise the reason text. The checks run in
    /// this order: not connected, then a visibility that belongs to another invoice, then the
    /// remaining rule.
    /// </summary>
    private static String? PickReason(SalesOrderDescriptor order, Int32? visibility, Boolean connected)
    {
        if (!connected)
            return Texts.L("Ordren er en jobbundling");
        if (visibility is not null && order.OrderVisibility.HasFabValue && order.OrderVisibility.FabValue.Id != visibility)
            return Texts.L("Ordren hører til en anden faktura");
        // An order is wanted when IsOrder is true or null and it has no visibility value. So an
        // order whose visibility matches the invoice still ends with the cannot-be-moved text.
        Boolean wanted = order.IsOrder is not false && !order.OrderVisibility.HasFabValue;
        return wanted ? null : Texts.L("Ordren kan ikke trækkes over");
    }

    /// <summary>
    /// Falls back to first and last name. When both are empty, the lone space trims to null, and so
    /// does the contact.
    /// </summary>
    private static InvoiceContact? Contact(InvoiceContact? it) => (it?.Name is { Length: > 0 } name ? name : Blank(it?.FirstName + " " + it?.LastName)) is { } text
        ? new InvoiceContact(it!.ActorId, text) : null;

    /// <summary>
    /// The profit per the normal sale of a line.
    /// </summary>
    private static decimal? Profit(InvoiceItem item)
    {
        // Returns null for product instance purchases, for lines without inventory data or flagged
        // ShouldBeExcludedFromDbDg, and for lines without a cost price. Otherwise it matches Db:
        // net 100, used VAT 5, cost 30, quantity 2 gives 100 − 5 − 60 = 35.00.
        if (item.IsProductInstancePurchase || item.InventoryItemData is not { } data || data.ShouldBeExcludedFromDbDg || data.CostPrice is not { } cost)
            return null;
        return Math.Round(item.AmountWithoutVat - (item.HasUsedVat ? item.VatAmount : 0m) - cost * item.Quantity, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// "  A1 " becomes "A1", while null, "" and "   " become null.
    /// </summary>
    private static String? Blank(String? value) => String.IsNullOrWhiteSpace(value) ? null : value.Trim();
}
