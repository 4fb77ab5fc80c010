using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// Pipeline step 3a — creates the payment (betaling) entries for the demo batch:
/// customer-invoice payments and supplier-invoice payments.
///
/// Amount signs:
///   Debtor  : amount &lt; 0 (negated invoice gross); contra = bank
///   Creditor: amount &gt; 0 (invoice gross); contra = bank
///
/// Tuning is deliberately explicit and transparent:
/// - customer lag: a fixed number of days after the invoice date (20-60);
/// - supplier lag: a fixed number of days after the invoice date (14-30).
/// Payments whose lag would exceed TODAY are simulated as still OPEN: no payment is
/// created for those invoices, so the open-item lists show genuinely open demo data.
/// All randomness runs through ONE seeded RNG (20260726); no clock beyond "today".
/// </summary>
public sealed class DemoPaymentCreator
{
    /// <summary>Fixed RNG seed — payment simulation is reproducible across runs.</summary>
    private const int FixedSeed = 20260726;

    /// <summary>Fixed customer payment lag range in days after the invoice date.</summary>
    private const int CustomerLagMinDays = 20;

    private const int CustomerLagMaxDays = 60;

    /// <summary>Fixed supplier payment lag range in days after the invoice date.</summary>
    private const int SupplierLagMinDays = 14;

    private const int SupplierLagMaxDays = 30;

    private readonly ModelController _modelController;
    private readonly IOrganizationalUnitApiServiceClient
        _organizationalUnitApiServiceClient;

    private readonly IFinancialSetupApiServiceClient _financialSetupApiServiceClient;
    private readonly IDraftApiServiceClient _draftApiServiceClient;
    private readonly IDraftEntryApiServiceClient _draftEntryApiServiceClient;
    private readonly IActorApiServiceClient _actorApiServiceClient;
    private readonly IPurchaseInvoiceApiServiceClient _purchaseInvoiceApiServiceClient;
    /// <summary>
    /// One shared generator seeded with FixedSeed: the lag sequence repeats only while invoices
    /// arrive in the same order and every draw happens in the same sequence.
    /// </summary>
    private readonly System.Random _rng = new(FixedSeed);

    public DemoPaymentCreator(ModelController modelController)
    {
        _modelController = modelController ?? throw new System.ArgumentNullException(nameof(modelController));
        _organizationalUnitApiServiceClient = _modelController.Resolve<IOrganizationalUnitApiServiceClient>();
        _financialSetupApiServiceClient = _modelController.Resolve<IFinancialSetupApiServiceClient>();
        _draftApiServiceClient = _modelController.Resolve<IDraftApiServiceClient>();
        _draftEntryApiServiceClient = _modelController.Resolve<IDraftEntryApiServiceClient>();
        _actorApiServiceClient = _modelController.Resolve<IActorApiServiceClient>();
        _purchaseInvoiceApiServiceClient = _modelController.Resolve<IPurchaseInvoiceApiServiceClient>();
    }

    /// <summary>
    /// Creates all payments for the given batch descriptors. A supplier invoice whose
    /// booking identifier cannot be resolved is skipped and reported.
    /// </summary>
    /// <param name="salesInvoices">Customer invoices with a persisted <see cref="DemoSalesInvoiceDescriptor.Identifier"/>.</param>
    /// <param name="purchaseInvoices">Supplier invoices with a persisted <see cref="DemoPurchaseInvoiceDescriptor.InvoiceNumber"/>.</param>
    public DemoPaymentCreationResult Create(
        IReadOnlyList<DemoSalesInvoiceDescriptor> salesInvoices,
        IReadOnlyList<DemoPurchaseInvoiceDescriptor> purchaseInvoices)
    {
        var errors = new List<string>();
        var notes = new List<string>();

        // With nothing to pay, returns before opening a token scope or calling any service.
        if (salesInvoices.Count == 0 && purchaseInvoices.Count == 0)
        {
            return new DemoPaymentCreationResult(0, 0, 0, string.Empty, errors, notes);
        }

        // The scope must stay open for every service call below; disposing it earlier would run
        // the remaining calls outside the session token.
        using var tokenScope = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        _modelController.Model.Information = Resource.StatusCreatingDemoPayments;

        var organizationalUnitId = ResolveOrganizationalUnitId(errors);
        if (organizationalUnitId == null)
        {
            return new DemoPaymentCreationResult(0, 0, 0, string.Empty, errors, notes);
        }

        // Default control + bank accounts from the OU's financial setup.
        var financialSetup = _financialSetupApiServiceClient
            .GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest
            {
                OrganizationUnitId = organizationalUnitId.Value,
            })
            .UnwrapValue()
            .GetValueOrDefault();

        if (financialSetup == null)
        {
            errors.Add($"Could not read the financial setup for OU {organizationalUnitId.Value} — no payments were created.");
            return new DemoPaymentCreationResult(0, 0, 0, string.Empty, errors, notes);
        }

        var debtorControlAccountId = financialSetup.DefaultCustomerAccountId;
        var creditorControlAccountId = financialSetup.DefaultSupplierAccountId;
        var bankAccountId = financialSetup.DefaultBankFinancialAccountId;
        // Zero means the setup has no default for that account; all three are required, because
        // each payment posts a control account against the bank.
        if (debtorControlAccountId == 0 || creditorControlAccountId == 0 || bankAccountId == 0)
        {
            errors.Add(
                "The OU's financial setup is missing a default bank / customer / supplier account " +
                $"(bank={bankAccountId}, debtor={debtorControlAccountId}, creditor={creditorControlAccountId}) — no payments were created.");
            return new DemoPaymentCreationResult(0, 0, 0, string.Empty, errors, notes);
        }

        var draft = ResolveDraft(organizationalUnitId.Value, errors, notes);
        if (draft == null)
        {
            return new DemoPaymentCreationResult(0, 0, 0, string.Empty, errors, notes);
        }

        // Taken once, so every invoice in the run is compared against the same date even if the
        // run crosses midnight. The local clock is used, not UTC.
        var today = System.DateTimeOffset.Now.Date;
        var openInvoices = 0;
        var createdCustomer = CreateCustomerPayments(
            salesInvoices, draft, organizationalUnitId.Value,
            debtorControlAccountId, bankAccountId, today, ref openInvoices, errors);
        var createdSupplier = CreateSupplierPayments(
            purchaseInvoices, draft, organizationalUnitId.Value,
            creditorControlAccountId, bankAccountId, today, ref openInvoices, errors);

        // The draft label falls back from display name to identifier to id, so the result always
        // names the draft used.
        return new DemoPaymentCreationResult(
            createdCustomer, createdSupplier, openInvoices, draft.DisplayName ?? draft.Identifier ?? $"draft {draft.Id}",
            errors, notes);
    }

    private int CreateCustomerPayments(
        IReadOnlyList<DemoSalesInvoiceDescriptor> salesInvoices,
        Draft draft,
        int organizationalUnitId,
        int debtorControlAccountId,
        int bankAccountId,
        System.DateTime today,
        ref int openInvoices,
        List<string> errors)
    {
        var created = 0;
        var processed = 0;
        foreach (var invoice in salesInvoices)
        {
            processed++;
            // Status updates every 25 invoices and once more on the last, limiting UI churn on
            // large batches.
            if (processed % 25 == 0 || processed == salesInvoices.Count)
            {
                _modelController.Model.Information = string.Format(
                    Resource.StatusCreatingCustomerPayments, processed, salesInvoices.Count);
            }

            // Next's upper bound is exclusive, so the +1 makes 60 reachable; the lag is always one
            // of the 41 whole days from 20 to 60.
            var lagDays = _rng.Next(CustomerLagMinDays, CustomerLagMaxDays + 1);
            var paymentDate = invoice.InvoiceDate.AddDays(lagDays);
            // A payment dated exactly today is still created; only dates strictly after today
            // leave the invoice open. Example: invoice dated 20 days ago, lag 20 gives a payment
            // today.
            if (paymentDate.Date > today)
            {
                openInvoices++;
                continue;
            }

            if (TryCreatePayment(
                    draft, organizationalUnitId, EntryKind.Debtor, invoice.CustomerActorId,
                    debtorControlAccountId, bankAccountId, -invoice.GrossAmount,
                    invoice.Identifier, paymentDate, errors))
            {
                created++;
            }
        }

        return created;
    }

    private int CreateSupplierPayments(
        IReadOnlyList<DemoPurchaseInvoiceDescriptor> purchaseInvoices,
        Draft draft,
        int organizationalUnitId,
        int creditorControlAccountId,
        int bankAccountId,
        System.DateTime today,
        ref int openInvoices,
        List<string> errors)
    {
        // Returning here avoids the actor lookup entirely when there are no supplier invoices.
        if (purchaseInvoices.Count == 0)
        {
            return 0;
        }

        // One GetActorsByIdentifiers call resolves every distinct supplier id once.
        var suppliers = ResolveSuppliers(purchaseInvoices.Select(it => it.SupplierIdentifier));

        var created = 0;
        var processed = 0;
        foreach (var invoice in purchaseInvoices)
        {
            processed++;
            if (processed % 25 == 0 || processed == purchaseInvoices.Count)
            {
                _modelController.Model.Information = string.Format(
                    Resource.StatusCreatingSupplierPayments, processed, purchaseInvoices.Count);
            }

            // The +1 makes SupplierLagMaxDays inclusive, giving 14-30 days. This draw runs after
            // every customer draw on the same RNG, so adding or removing sales invoices changes
            // every supplier lag in the run.
            var lagDays = _rng.Next(SupplierLagMinDays, SupplierLagMaxDays + 1);
            var paymentDate = invoice.InvoiceDate.AddDays(lagDays);
            // The lag is drawn before the supplier lookup, so a supplier that later fails to
            // resolve still consumes an RNG value and keeps the following draws aligned.
            if (paymentDate.Date > today)
            {
                openInvoices++;
                continue;
            }

            // Supplier resolution errors are checked only for invoices that would be paid;
            // invoices left open never report a missing supplier.
            if (!suppliers.TryGetValue(invoice.SupplierIdentifier, out var supplierActor))
            {
                errors.Add($"Supplier '{invoice.SupplierIdentifier}' could not be resolved — payment for '{invoice.InvoiceNumber}' skipped.");
                continue;
            }

            // Payments reference the PURCHASE INVOICE booking identifier, not the
            // supplier's invoice number.
            var bookingIdentifier = ResolvePurchaseInvoiceIdentifier(supplierActor.Id, invoice.InvoiceNumber, errors);
            // ResolvePurchaseInvoiceIdentifier has already recorded the error, so this only skips.
            if (bookingIdentifier == null)
            {
                continue;
            }

            if (TryCreatePayment(
                    draft, organizationalUnitId, EntryKind.Creditor, supplierActor.Id,
                    creditorControlAccountId, bankAccountId, invoice.GrossAmount,
                    bookingIdentifier, paymentDate, errors))
            {
                created++;
            }
        }

        return created;
    }

    /// <summary>
    /// Builds the standard two-line payment (control account against bank) and POSTs it.
    /// A failed response is reported in <paramref name="errors"/>.
    /// </summary>
    private bool TryCreatePayment(
        Draft draft,
        int organizationalUnitId,
        EntryKind entryKind,
        int actorId,
        int controlAccountId,
        int bankAccountId,
        decimal amount,
        string invoiceIdentifier,
        System.DateTimeOffset paymentDate,
        List<string> errors)
    {
        // Each payment asks the draft for a fresh appendix number, so two entries never share one
        // within a single run; this costs one extra call per payment.
        var appendixNumber = _draftApiServiceClient.GetNextAppendixNumber(
                new GetNextAppendixNumberRequest { DraftId = draft.Id })
            .UnwrapValue()
            .NextAppendixNumber;

        var command = new CreateDraftEntryCommand
        {
            DraftId = draft.Id,
            OrganizationalUnitId = organizationalUnitId,
            FinancialDate = paymentDate,
            AppendixNo = appendixNumber,
            Description = "Betaling " + invoiceIdentifier,
            EntryTypeKind = entryKind,
            AccountId = controlAccountId,
            ContraAccountId = Optional.New(bankAccountId),
            ActorId = Optional.New(actorId),
            Amount = amount,
            InvoiceIdentifier = Optional.New(invoiceIdentifier),
        };

        var response = _draftEntryApiServiceClient.CreateDraftEntry(command);
        if (response.IsFailed)
        {
            errors.Add($"Payment '{invoiceIdentifier}' ({entryKind}) could not be created: {response.Error}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Resolves the id of the session's organizational unit, matched by DisplayName.
    /// </summary>
    private int? ResolveOrganizationalUnitId(List<string> errors)
    {
        // A missing session yields a null name, which matches only a unit whose DisplayName is
        // also null.
        var ouName = _modelController.ActiveSessionInfo?.OrganizationalUnit;
        var organizationalUnit = _organizationalUnitApiServiceClient
            .GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
            .UnwrapValue()
            .FirstOrDefault(it => it.DisplayName == ouName);

        if (organizationalUnit == null)
        {
            errors.Add($"Could not resolve the active organizational unit '{ouName}' — no payments were created.");
            return null;
        }

        return organizationalUnit.Id;
    }

    /// <summary>
    /// Picks the kladde the payment entries go into: an operating, non-deleted, visible
    /// draft, preferring one scoped to the session OU. Records a note naming the
    /// selection so the operator can confirm it.
    /// </summary>
    private Draft? ResolveDraft(int organizationalUnitId, List<string> errors, List<string> notes)
    {
        var drafts = _draftApiServiceClient
            .GetAllDrafts(new GetAllDraftsRequest())
            .UnwrapValue()
            .Where(it => !it.IsDeleted && !it.IsHidden)
            .ToList();

        if (drafts.Count == 0)
        {
            errors.Add("No usable finance kladde (draft) exists — cannot create payments. Create an operating draft first.");
            return null;
        }

        // DraftType may be null; such drafts are never treated as operating drafts.
        var operating = drafts.Where(it => it.DraftType?.Kind == DraftKind.OperatingDraft).ToList();

        // Preference order: operating draft of this OU, then an operating draft with no OU, then
        // any operating draft, then any visible draft at all. The last fallback can pick a
        // non-operating draft, which the note reports.
        var selected = operating.FirstOrDefault(it => it.OrganizationalUnitId == organizationalUnitId)
                       ?? operating.FirstOrDefault(it => it.OrganizationalUnitId == null)
                       ?? operating.FirstOrDefault()
                       ?? drafts.First();

        notes.Add(
            $"Payments were placed in kladde '{selected.DisplayName ?? selected.Identifier ?? selected.Id.ToString()}' " +
            $"(id {selected.Id}, type {selected.DraftType?.Kind.ToString() ?? "?"}, OU {selected.OrganizationalUnitId?.ToString() ?? "any"}). " +
            "This kladde was auto-selected (operating draft, OU-scoped if available) — CONFIRM it is the intended one before mass-booking.");
        return selected;
    }

    /// <summary>
    /// Resolves a purchase invoice's booking <c>Identifier</c> by supplier + supplier
    /// reference (InvoiceNumber) — this is the identifier payments must reference.
    /// </summary>
    private string? ResolvePurchaseInvoiceIdentifier(int supplierActorId, string invoiceNumber, List<string> errors)
    {
        var result = _purchaseInvoiceApiServiceClient.GetPurchaseInvoicesBySupplierReference(
                new GetPurchaseInvoicesBySupplierReferenceRequest
                {
                    SupplierActorId = supplierActorId,
                    SupplierReference = invoiceNumber,
                })
            .UnwrapValue();

        // Among several matching purchase invoices the first with a non-empty identifier is used;
        // empty or null identifiers are treated as not yet booked.
        var identifier = result.Select(it => it.Identifier).FirstOrDefault(it => !string.IsNullOrEmpty(it));
        if (string.IsNullOrEmpty(identifier))
        {
            errors.Add($"Purchase invoice '{invoiceNumber}' has no booking identifier yet — payment skipped.");
            return null;
        }

        return identifier;
    }

    /// <summary>
    /// Resolves all distinct supplier identifiers in one FieldSet GET. Returns a
    /// dictionary keyed by the supplier Identifier (= the batch's SupplierIdentifier).
    /// </summary>
    private Dictionary<string, Actor> ResolveSuppliers(IEnumerable<string> supplierIdentifiers)
    {
        // Blank identifiers and duplicates are dropped before the call, so each supplier is
        // requested once.
        var identifiers = supplierIdentifiers.Where(it => !string.IsNullOrEmpty(it)).Distinct().ToList();
        if (identifiers.Count == 0)
        {
            return new Dictionary<string, Actor>();
        }

        var results = _actorApiServiceClient.GetActorsByIdentifiers(
                new GetActorsByIdentifiersRequest
                {
                    Identifiers = identifiers,
                    PropertiesToLoad = ActorProperties.FieldSet,
                    RoleSystemName = "Supplier",
                })
            .UnwrapValue();

        // Lookups that did not return OK are left out; callers see them as missing keys.
        // ToDictionary throws if two results share a Key.
        return results
            .Where(it => it.ResultCode == GetResultCode.Success)
            .ToDictionary(it => it.Key, it => it.UnwrapValue());
    }
}
