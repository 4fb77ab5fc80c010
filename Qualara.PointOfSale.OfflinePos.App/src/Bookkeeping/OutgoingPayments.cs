/*
 * Lists a supplier ledger's still-open creditor entries, creates outgoing payments for the entries
 * a user picks, and reports them exported once the bank file is saved. EntriesAsync pages
 * unsettled creditor entries, subtracts settlement relations, keeps what is still owed, and
 * enriches each entry with supplier names, payment-detail flags and invoice validation problems.
 * CreateAsync chooses a bank account setup per org unit, builds one payment detail per chosen
 * entry, and submits them without a file. When the org unit's setting asks for it, it then fetches
 * the file contents. After the caller saves that file, MarkExportedAsync reports its payment ids
 * back. Every remote call goes through _access.Session.CallAsync, and the injected access and
 * agent are the only shared state.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// Pays open suppliers' invoices from the OfflinePos itself via Sapera services.
/// The payment file is either generated right away for saving, or the payment is left in
/// "Udgående bankbetalinger" in Sapera.
/// </summary>
public sealed class OutgoingPayments(RegisterAccess access, SaperaAgent agent)
{
    /// <summary>
    /// One value serves as the page size for entry paging and as the chunk size for the
    /// settlement-relation and actor lookups.
    /// </summary>
    private const int PageSize = 100;
    /// <summary>
    /// Caps how far the paging offset may advance: pages start at 0, 100, …, 900, so at most 1000
    /// entries are read when each page returns no more than the requested Count.
    /// </summary>
    private const int MaxEntries = 1000;

    private readonly RegisterAccess _access = access;
    private readonly SaperaAgent _agent = agent;

    /// <summary>
    /// True when a bank account setup visible to this org unit carries the draft's identifier. A
    /// blank identifier returns false without any remote call.
    /// </summary>
    public async Task<bool> IsPaymentDraftAsync(DraftSummary draft)
    {
        if (string.IsNullOrWhiteSpace(draft.Identifier))
            return false;
        var setups = await SetupsAsync();
        return setups.Any(it => it.DraftIdentifier == draft.Identifier);
    }

    /// <summary>All unsettled supplier liabilities of this org unit's books that can actually be
    /// opened for payment, oldest first.</summary>
    public async Task<IReadOnlyList<PayableEntry>> EntriesAsync()
    {
        return await _access.Session.CallAsync<IReadOnlyList<PayableEntry>>(async clients =>
        {
            // Pages are appended in order. A short page ends the loop. For 250 entries the pages
            // hold 100, 100 and 50, and the loop stops on the 50. For exactly 200, a third call
            // returns 0 and stops it.
            var entries = new List<FinancialEntry>();
            var offset = 0;
            while (offset < MaxEntries)
            {
                var page = (await clients.Resolve<IFinancialEntryApiServiceAsyncClient>()
                    .GetUnsettledFinancialEntriesPageAsync(new GetUnsettledFinancialEntriesPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        EntryKind = EntryKind.Creditor,
                        OrganizationalUnitIds = new List<int> { _access.OrganizationalUnitId }
                    })).UnwrapValue().Entries;
                entries.AddRange(page);
                if (page.Count < PageSize) break;
                offset += PageSize;
            }

            // Maps an entry id to the total amount settled against it, summed over every relation
            // that touches the entry.
            var settled = new Dictionary<int, decimal>();
            var countedRelations = new HashSet<int>();
            // Entry ids go out in groups of at most 100 per relation request.
            foreach (var ids in entries.Select(it => it.Id).Chunk(PageSize))
            {
                var relations = (await clients.Resolve<IEntrySettlementApiServiceAsyncClient>()
                    .GetEntrySettlementRelationsForEntriesAsync(new GetEntrySettlementRelationsForEntriesRequest
                    {
                        EntryIds = ids.ToList()
                    })).UnwrapValue().Entities;
                // The same relation can come back in more than one chunk when both of its entries
                // fall in different chunks, so the relation ids already counted across all chunks
                // keep it from being counted twice. Each relation adds its amount to both linked entries.
                foreach (var relation in relations.DistinctBy(it => it.Id).Where(it => countedRelations.Add(it.Id)))
                {
                    settled[relation.Entry1Id] = settled.GetValueOrDefault(relation.Entry1Id) + relation.SettledAmount;
                    settled[relation.Entry2Id] = settled.GetValueOrDefault(relation.Entry2Id) + relation.SettledAmount;
                }
            }

            // Entries without an actor are dropped because a supplier is needed to pay them. Only
            // entries whose original amount and computed remainder are both negative are kept as
            // still owed.
            var open = entries
                .Where(it => it.ActorId.HasValue)
                .Select(it => (Entry: it, Remaining: Settlements.Remaining(
                    it.Amount, EntryKind.Creditor, settled.GetValueOrDefault(it.Id))))
                .Where(it => it.Remaining < 0 && it.Entry.Amount < 0)
                .ToList();
            // Returning early skips the actor lookup and the invoice validation when nothing is
            // open.
            if (open.Count == 0)
                return Array.Empty<PayableEntry>();

            var actors = await ActorsAsync(clients, open.Select(it => it.Entry.ActorId!.Value));
            // Only distinct, non-blank invoice identifiers are validated, so each invoice is sent
            // once even when several entries share it.
            var invoiceProblems = await ValidateAsync(
                clients, open.Select(it => it.Entry.InvoiceIdentifier)
                    .Where(it => !string.IsNullOrWhiteSpace(it))
                    .Distinct().ToList());
            return open
                .Select(it =>
                {
                    var entry = it.Entry;
                    // The actor may be missing from the lookup. In that case the supplier name
                    // falls back to the actor id as text, and HasPaymentDetails becomes false.
                    var actor = actors.GetValueOrDefault(entry.ActorId!.Value);
                    var invoice = string.IsNullOrWhiteSpace(entry.InvoiceIdentifier) ? null : entry.InvoiceIdentifier;
                    // An entry counts as an invoice only when it has an identifier that validation
                    // did not report as not found. Validation problems are attached only to such
                    // entries.
                    var isInvoice = invoice is not null && !invoiceProblems.notFound.Contains(invoice);
                    // The amount to pay is the negated remainder, so a remainder of -600 becomes
                    // 600.
                    return new PayableEntry(
                        entry.Id,
                        entry.ActorId.Value,
                        actor is null ? $"{entry.ActorId}" : Name(actor),
                        entry.OrganizationalUnitId,
                        entry.FinancialDate,
                        entry.DueDate,
                        invoice,
                        string.IsNullOrWhiteSpace(entry.Description) ? null : entry.Description,
                        entry.AppendixNo,
                        -it.Remaining)
                    {
                        IsInvoice = isInvoice,
                        Problem = isInvoice ? invoiceProblems.errors.GetValueOrDefault(invoice!) : null,
                        HasPaymentDetails = actor is not null && HasPaymentDetails(actor.PaymentInfo)
                    };
                })
                .OrderBy(it => it.DueDate ?? it.Date).ThenBy(it => it.Id)
                .ToList();
        }, nameof(EntriesAsync));
    }

    /// <summary>
    /// Steps run in a fixed order: setups per org unit, then the agent check, then the supplier
    /// lookup, then the per-entry details (which may throw), then the file setting, and finally the
    /// command. A failure before the command means nothing is created remotely.
    /// </summary>
    public async Task<OutgoingPaymentOutcome> CreateAsync(DraftSummary draft,
        IReadOnlyList<PayableChoice> chosen)
    {
        var setups = await SetupsAsync();
        var ouSettings = new List<OrganizationalUnitSettings>();
        foreach (var ou in chosen.Select(it => it.Entry.OrganizationalUnitId).Distinct())
        {
            // For each org unit, a setup bound to that exact unit is preferred, and the global
            // setups (no org unit) are the fallback. Within each group, a setup whose
            // DraftIdentifier equals the draft's sorts first, because true orders above false when
            // descending.
            var setup = setups
                    .Where(it => it.OrganizationalUnitId == ou)
                    .OrderByDescending(it => it.DraftIdentifier == draft.Identifier)
                    .FirstOrDefault()
                ?? setups
                    .Where(it => it.OrganizationalUnitId is null)
                    .OrderByDescending(it => it.DraftIdentifier == draft.Identifier)
                    .FirstOrDefault();
            // One org unit without any setup stops the whole creation with the same true flag that
            // other failure outcomes carry.
            if (setup is null)
                return new OutgoingPaymentOutcome(
                    Texts.L("Bankkonto er ikke konfigureret for aktuel org. unit"), true, null);
            ouSettings.Add(new OrganizationalUnitSettings
            {
                OrganizationalUnitId = ou,
                BankAccountSetupId = setup.Id
            });
        }

        // The agent profile id is required by the command. Without it the method throws instead of
        // returning an outcome.
        if (_agent.ProfileId is not { } profile)
            throw new InvalidOperationException(Texts.L("Kassen er ikke registreret som agent i Sapera endnu. Prøv igen om lidt."));

        // Suppliers are fetched only for manual choices without a typed-in FIK, since only those
        // read payment info from the supplier record.
        var actors = await _access.Session.CallAsync(clients =>
            ActorsAsync(clients, chosen.Where(it => it.IsManual && it.Fik is null).Select(it => it.Entry.ActorId)),
            nameof(CreateAsync));

        // Details keep the order of the chosen list. ManualEntry or Manual throws when a manual
        // choice lacks payment details or an invoice number.
        var details = chosen.Select(it => it.IsManual
            ? ManualEntry(it, actors.GetValueOrDefault(it.Entry.ActorId))
            : InvoiceEntry(it.Entry)).ToList();

        // The setting is read before submitting, so a failure to read it leaves no payment
        // created.
        var immediately = await GenerateFileImmediatelyAsync();
        return await _access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IOutgoingPaymentApiServiceAsyncClient>();
            // The command always asks for no file. When the setting requests it, the file is
            // fetched in a separate call below.
            var result = (await api.GenerateOutgoingPaymentFromEntriesAsync(new GenerateOutgoingPaymentFromEntriesCommand
            {
                AgentProfileId = profile,
                OrganizationalUnitSettings = ouSettings,
                PaymentEntriesDetails = details,
                FileGenerationOptions = OutgoingPaymentFileGenerationOptions.DoNotGenerateFile
            })).UnwrapValue();

            // Any non-success kind becomes a localized message flagged as a failure.
            if (result.Kind != GenerateOutgoingPaymentResultKind.Success)
                return new OutgoingPaymentOutcome(ResultText(result.Kind), true, null);

            var ids = result.OutgoingPaymentIds ?? new List<int>();
            // When the setting is off or no payment ids came back, the payment is reported as
            // created and left waiting remotely.
            if (!immediately || ids.Count == 0)
                return new OutgoingPaymentOutcome(
                    Texts.L("Udbetaling er oprettet. Den venter i Udgående bankbetalinger i Sapera."), false, null);

            var files = (await api.GetOutgoingPaymentsFileContentAsync(
                new GetOutgoingPaymentsFileContentRequest
                {
                    OutgoingPaymentIds = ids,
                    UserFriendlyFileName = true
                })).UnwrapValue();
            // With at least one file returned, the name comes from the first file and the contents
            // of all files are concatenated. The ids travel with the file so MarkExportedAsync can
            // report them later.
            if (files.FileContents is [var file, ..])
                return new OutgoingPaymentOutcome(
                    Texts.L("Udbetaling er oprettet. Gem betalingsfilen, hvor bankprogrammet henter den."), false,
                    new PaymentFile(file.FileName,
                        string.Concat(files.FileContents.Select(it => it.Content)), ids));

            // The payment exists, but with no file content this outcome is flagged like a failure
            // so the user notices.
            return new OutgoingPaymentOutcome(
                Texts.L("Udbetaling er oprettet, men Sapera dannede ingen fil. Den venter i Udgående bankbetalinger i Sapera."),
                true, null);
        }, nameof(CreateAsync));
    }

    /// <summary>The file was saved and is on its way to the bank - tell Sapera.</summary>
    public async Task MarkExportedAsync(PaymentFile file)
    {
        // Sends exactly the payment ids carried by the saved file. It is meant to run only after
        // the file has been written.
        await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<IOutgoingPaymentApiServiceAsyncClient>().MarkOutgoingPaymentsExportedAsync(
                new MarkOutgoingPaymentsExportedCommand
                {
                    OutgoingPaymentIds = file.PaymentIds.ToList()
                })).UnwrapValue(),
            nameof(MarkExportedAsync));
    }

    /// <summary>
    /// First asks which org units share this unit's accounting metadata record. Setups are kept
    /// when they have no org unit, belong to this unit, or belong to a unit in that set.
    /// </summary>
    private async Task<IReadOnlyList<BankAccountSetup>> SetupsAsync()
    {
        var ou = _access.OrganizationalUnitId;
        return await _access.Session.CallAsync(async clients =>
        {
            var sameBooks = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IAccountingMetadataRecordApiServiceAsyncClient>()
                .GetOrganizationalUnitsWithSameAccountingMetadataRecordAsync(
                    new Qualara.Accounting.Web.ServiceClients.GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest
                    {
                        OrganizationalUnitId = ou
                    })).UnwrapValue();
            return (await clients.Resolve<IBankAccountSetupApiServiceAsyncClient>().GetBankAccountSetupsAsync(
                    new GetBankAccountSetupsRequest()))
                .UnwrapValue()
                .Where(it => it.OrganizationalUnitId is null || it.OrganizationalUnitId == ou
                    || sameBooks.Contains(it.OrganizationalUnitId.Value))
                .ToList();
        }, nameof(SetupsAsync));
    }

    /// <summary>Asks Sapera to validate the invoices: returns an error text per invoice identifier
    /// and the identifiers Sapera could not find.</summary>
    private static async Task<(IReadOnlyDictionary<string, string> errors, IReadOnlySet<string> notFound)>
        ValidateAsync(IAppContainer clients, IReadOnlyList<string> identifiers)
    {
        // Ordinal comparers match invoice identifiers exactly, including case.
        var errors = new Dictionary<string, string>(StringComparer.Ordinal);
        var notFound = new HashSet<string>(StringComparer.Ordinal);
        // With no identifiers, empty results are returned without calling the validation service.
        if (identifiers.Count == 0)
            return (errors, notFound);

        var result = (await clients.Resolve<IOutgoingPaymentApiServiceAsyncClient>()
            .ValidateInvoicesForOutgoingPaymentAsync(new ValidateInvoicesForOutgoingPaymentCommand
            {
                InvoiceIdentifiers = identifiers
            })).UnwrapValue();
        // A successful validation means no invoice has a problem, so both results stay empty.
        if (result.IsSuccess)
            return (errors, notFound);

        var invoices = new Dictionary<int, string>();
        // Error results refer to invoices by numeric id. Invoices are loaded only when some error
        // carries ids, so those ids can be mapped back to identifiers.
        if ((result.ErrorResults ?? new()).SelectMany(it => it.InvoiceIds ?? Array.Empty<int>())
            .Distinct().ToList() is { Count: > 0 } problemIds)
        {
            foreach (var invoice in (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>()
                         .GetPurchaseInvoicesByIdentifiersAsync(new GetPurchaseInvoicesByIdentifiersRequest
                         {
                             Identifiers = identifiers.ToList(),
                             PropertiesToLoad = PurchaseInvoiceProperties.Basic
                         })).UnwrapValue().Select(it => it.GetValueOrDefault()).OfType<PurchaseInvoice>())
                invoices[invoice.Id] = invoice.Identifier;
        }

        // InvoicesNotFound errors fill the not-found set instead of the error map. Every other
        // kind's text is attached to each identifier it names. A later error overwrites an earlier
        // one for the same identifier.
        foreach (var error in result.ErrorResults ?? new())
        {
            if (error.Kind == GenerateOutgoingPaymentResultKind.InvoicesNotFound)
            {
                notFound.UnionWith(error.NotFoundInvoiceIdentifiers ?? Array.Empty<string>());
                continue;
            }
            var message = ResultText(error.Kind);
            foreach (var id in error.InvoiceIds ?? Array.Empty<int>())
            {
                // Invoice ids that did not resolve to a loaded invoice are skipped.
                if (invoices.GetValueOrDefault(id) is { } identifier)
                    errors[identifier] = message;
            }
            foreach (var identifier in error.UsedIdentifiers ?? new List<string>())
                errors[identifier] = message;
        }
        return (errors, notFound);
    }

    /// <summary>
    /// Ids are de-duplicated and requested 100 at a time. Archived actors are included so suppliers
    /// that are no longer active still resolve to a name and payment info.
    /// </summary>
    private static async Task<IReadOnlyDictionary<int, Actor>> ActorsAsync(IAppContainer clients, IEnumerable<int> ids)
    {
        var actors = new Dictionary<int, Actor>();
        foreach (var chunk in ids.Distinct().Chunk(PageSize))
        {
            var result = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsAsync(
                new GetActorsRequest
                {
                    Ids = chunk,
                    PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.PaymentInfo,
                    IncludeArchived = true
                })).UnwrapValue();
            foreach (var actor in result)
                actors[actor.Id] = actor;
        }
        return actors;
    }

    /// <summary>
    /// Only the invoice identifier, the kind and the due date are sent. No amount or payee details
    /// are included for invoice-based entries.
    /// </summary>
    private static OutgoingPaymentEntryDetails InvoiceEntry(PayableEntry entry) => new()
    {
        InvoiceIdentifier = entry.Invoice,
        Kind = CreateOutgoingPaymentEntryKind.FromInvoice,
        DueDate = entry.DueDate
    };

    /// <summary>
    /// Payment details are chosen in this order: the FIK typed on the choice, then the supplier's
    /// FIK, then the supplier's bank registration and account numbers. If none is present, the
    /// method throws with the supplier's name. The amount is the entry's ToPay.
    /// </summary>
    private static OutgoingPaymentEntryDetails ManualEntry(PayableChoice choice, Actor? actor)
    {
        var entry = choice.Entry;
        var manual = new ManualOutgoingPaymentEntryDetails
        {
            ActorId = entry.ActorId,
            Amount = entry.ToPay,
            OrganizationalUnitId = entry.OrganizationalUnitId
        };
        if (choice.Fik is { } fik)
        {
            manual.FikDetails = new FikPaymentDetails
            {
                FikCode = fik.Code,
                FikCreditorNumber = fik.Creditor,
                FikIdentificationNumber = fik.Identification
            };
        }
        else if (actor?.PaymentInfo is { } info)
        {
            // HasFik has already checked that the creditor number is non-blank. A missing
            // identification number is sent as an empty string.
            if (HasFik(info))
                manual.FikDetails = new FikPaymentDetails
                {
                    FikCode = info.FikCode,
                    FikCreditorNumber = info.FikCreditorNumber!,
                    FikIdentificationNumber = info.FikIdentificationNumber ?? ""
                };
            else if (!string.IsNullOrWhiteSpace(info.BankClearingNumber)
                     && !string.IsNullOrWhiteSpace(info.BankAccountNumber))
                manual.BankAccountDetails = new BankAccountPaymentDetails
                {
                    RegistrationNumber = info.BankClearingNumber,
                    AccountNumber = info.BankAccountNumber
                };
            else
                throw new InvalidOperationException(Texts.LF("{0} har hverken bankkonto eller FIK", entry.Supplier));
        }
        else
            throw new InvalidOperationException(Texts.LF("{0} har hverken bankkonto eller FIK", entry.Supplier));

        return Manual(choice, manual);
    }

    /// <summary>
    /// Manual entries require an invoice number on the choice. Without one, building the details
    /// throws before anything is submitted.
    /// </summary>
    private static OutgoingPaymentEntryDetails Manual(PayableChoice choice, ManualOutgoingPaymentEntryDetails manual) => new()
    {
        InvoiceIdentifier = choice.Invoice
            ?? throw new InvalidOperationException(Texts.L("Skriv fakturanummeret")),
        Kind = CreateOutgoingPaymentEntryKind.Manual,
        DueDate = choice.Entry.DueDate,
        ManualEntryDetails = manual
    };

    /// <summary>
    /// Uses the same checks ManualEntry applies to the supplier's payment info, so true here means
    /// ManualEntry will not throw for that supplier.
    /// </summary>
    private static bool HasPaymentDetails(PaymentInfo? info) =>
        info is not null && (HasFik(info)
                             || (!string.IsNullOrWhiteSpace(info.BankClearingNumber)
                                 && !string.IsNullOrWhiteSpace(info.BankAccountNumber)));

    /// <summary>
    /// A FIK needs a non-default code and a non-blank creditor number. The identification number is
    /// optional.
    /// </summary>
    private static bool HasFik(PaymentInfo info) =>
        info.FikCode != default && !string.IsNullOrWhiteSpace(info.FikCreditorNumber);

    /// <summary>
    /// The name falls back from the organization name, to first and last name joined, to ActorText,
    /// to the id. When both person names are null, the joined " " trims to empty, so ActorText is
    /// used.
    /// </summary>
    private static string Name(Actor actor) =>
        actor.OrganizationFieldset?.OrganizationName is { } organization && !string.IsNullOrWhiteSpace(organization) ? organization
        : (actor.PersonFieldset?.FirstName + " " + actor.PersonFieldset?.LastName).Trim() is { Length: > 0 } person
            ? person
            : actor.ActorText ?? $"{actor.Id}";

    /// <summary>
    /// Both already-used kinds share one message. Any kind not listed gets a generic message that
    /// includes the enum name.
    /// </summary>
    private static string ResultText(GenerateOutgoingPaymentResultKind kind) => kind switch
    {
        GenerateOutgoingPaymentResultKind.Success => Texts.L("Udbetaling er oprettet"),
        GenerateOutgoingPaymentResultKind.SupplierLacksPaymentInfo =>
            Texts.L("Leverandøren har hverken bankkonto eller FIK"),
        GenerateOutgoingPaymentResultKind.InvoiceLacksSupplier =>
            Texts.L("Købsfaktura har ikke leverandør info"),
        GenerateOutgoingPaymentResultKind.InvoiceHasInvalidPaymentKind =>
            Texts.L("Købsfakturas betalingstype er ikke understøttet"),
        GenerateOutgoingPaymentResultKind.InvoiceHasInvalidState =>
            Texts.L("Faktura er i ugyldig tilstand"),
        GenerateOutgoingPaymentResultKind.InvoiceAlreadyUsedInPayment or GenerateOutgoingPaymentResultKind.InvoiceIdentifiersAlreadyUsedInPayment =>
            Texts.L("Fakturaen er betalt"),
        GenerateOutgoingPaymentResultKind.InvoiceCurrencyLacksIsoCode =>
            Texts.L("Fakturaens valuta mangler en ISO-kode, som kræves til IBAN-betalinger"),
        GenerateOutgoingPaymentResultKind.InvoicePaymentKindNotSupportedByBankFormat =>
            Texts.L("Det valgte bankformat understøtter ikke FIK-betalinger"),
        GenerateOutgoingPaymentResultKind.InvoiceSupplierLacksName =>
            Texts.L("Leverandørnavn mangler"),
        GenerateOutgoingPaymentResultKind.InvoiceSupplierLacksPaymentAddress =>
            Texts.L("Leverandøradresse mangler postdistrikt eller land"),
        GenerateOutgoingPaymentResultKind.InvoiceHasInvalidPaymentRequisites =>
            Texts.L("IBAN eller BIC på fakturaen er ikke gyldig"),
        GenerateOutgoingPaymentResultKind.OrganizationalUnitLacksPaymentAddress =>
            Texts.L("Bankkonto er ikke konfigureret for aktuel org. unit"),
        _ => Texts.LF("Sapera kunne ikke danne udbetalingen ({0})", kind.ToString())
    };

    /// <summary>The org unit setting: post and generate the bank file there, or leave it in
    /// Udgående bankbetalinger for the bank program to fetch.</summary>
    private async Task<bool> GenerateFileImmediatelyAsync()
    {
        // The setting is read at the level of this register's org unit. A missing value or a null
        // BoolValue yields false, which leaves payments waiting instead of generating a file.
        var settings = await _access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
            {
                CategorySystemName = "OutgoingPaymentsCategory",
                SettingSystemNames = ["OutgoingPaymentsSettingGenerateFileImmediately"],
                LevelId = new LevelId
                {
                    Id = _access.OrganizationalUnitId,
                    TypeSystemName = "OrganizationalUnit"
                }
            })).UnwrapValue(), nameof(GenerateFileImmediatelyAsync));
        return settings.FirstOrDefault()?.BoolValue == true;
    }
}
