/*
 * Declares what the setup assistant can run against a tenant: checks returning a SetupCheckReport
 * or HealthCheckReport, read-only lookups, and changes returning a FinanceFixResult. Each of the
 * 23 FinanceFixResult methods takes bool dryRun as its last argument. The template fix instead
 * comes as separate ProposeTemplateFix and ApplyTemplateFix calls. The signatures impose no call
 * order.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Checks and fixes the setup assistant can run against a tenant.
    /// </summary>
    public interface ISetupAssistantTools
    {
        SetupCheckReport RunFinanceCheck();

        /// <summary>
        /// The area is a plain string, so any text compiles; the FinanceCheckAreas constants are
        /// the area keys of this check. One SetupCheckItem comes back instead of a whole report.
        /// </summary>
        SetupCheckItem GetFinanceCheckDetail(string area);

        SetupCheckReport RunStoreCheck();

        SetupCheckReport RunUsersCheck();

        SetupCheckReport RunDigitalInboxCheck();

        SetupCheckReport RunInternalTransferCheck();

        SetupCheckReport RunFullSetupCheck();

        /// <summary>
        /// Propose returns a SetupChangeProposal and Apply takes no arguments, so nothing in the
        /// signatures links an apply to a particular earlier proposal.
        /// </summary>
        SetupChangeProposal ProposeTemplateFix();

        SetupApplyResult ApplyTemplateFix();

        HealthCheckReport RunHealthCheck();

        FinanceFixResult SetPaymentOptionAccounts(string direction, IReadOnlyList<PaymentOptionAccountChange> changes, bool dryRun);

        FinanceFixResult SetVatTypeAccounts(IReadOnlyList<VatTypeAccountChange> changes, bool dryRun);

        FinanceFixResult SetActorCategories(string kind, IReadOnlyList<ActorCategoryChange> changes, bool dryRun);

        FinanceFixResult SetReminderSetup(IReadOnlyList<ReminderStepChange> steps, string emailSubject, string emailBody, bool dryRun);

        FinanceFixResult SetReminderDraft(string identifier, string displayName, bool dryRun);

        FinanceFixResult SetStockDraftAccounting(string accountingDraftIdentifier, bool dryRun);

        FinanceFixResult CreateStockTransferDrafts(string source, IReadOnlyList<string> destinations, bool dryRun);

        FinanceFixResult SetOwnIncomingTransferDrafts(IReadOnlyList<string> units, bool dryRun);

        FinanceFixResult CreateStockDraft(StockDraftChange draft, bool dryRun);

        FinanceFixResult SetStockUnits(IReadOnlyList<StockUnitChange> changes, bool dryRun);

        FinanceFixResult SetCategoryAutoCostPrice(IReadOnlyList<string> units, bool dryRun);

        /// <summary>
        /// allowed and dryRun are adjacent bools, so swapping them positionally still compiles;
        /// named arguments keep the two apart.
        /// </summary>
        FinanceFixResult SetInstanceBaseProductStock(IReadOnlyList<string> categories, IReadOnlyList<string> products, bool allowed, bool dryRun);

        FinanceFixResult CreateWebshops(IReadOnlyList<string> names, string kind, bool dryRun);

        FinanceFixResult CreateSalesOrderTypes(IReadOnlyList<SalesOrderTypeChange> types, bool dryRun);

        FinanceFixResult DeletePaymentTerms(IReadOnlyList<string> identifiers, bool dryRun);

        FinanceFixResult CreateProductField(ProductFieldChange field, IReadOnlyList<string> templates, bool dryRun);

        FinanceFixResult SetActionCodes(IReadOnlyList<ActionCodeChange> codes, bool dryRun);

        FinanceFixResult SetPurchaseInvoiceApproval(bool? enabled, decimal? priceTolerance, bool dryRun);

        FinanceFixResult SetTaskAssigneeHourProducts(IReadOnlyList<TaskAssigneeHourProductChange> changes, bool dryRun);

        FinanceFixResult CreateUsers(IReadOnlyList<NewUser> users, bool dryRun);

        FinanceFixResult SetCompanyPaymentInfo(CompanyPaymentInfoChange change, bool dryRun);

        /// <summary>
        /// ListStandardChart, GetStandardMapping and GetDmrFieldMapping take no dryRun and return
        /// data instead of a FinanceFixResult.
        /// </summary>
        IReadOnlyList<string> ListStandardChart(string kind, string search);

        StandardMapping GetStandardMapping(bool onlyUnmapped);

        FinanceFixResult SetStandardAccounts(IReadOnlyList<StandardAccountChange> changes, bool dryRun);

        DmrMappingOverview GetDmrFieldMapping();

        FinanceFixResult SetDmrFieldMapping(IReadOnlyList<DmrFieldMappingChange> changes, IReadOnlyList<DmrNewField> newFields, bool dryRun);
    }
}
