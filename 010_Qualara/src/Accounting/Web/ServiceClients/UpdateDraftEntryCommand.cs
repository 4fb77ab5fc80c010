/*
 * Command editing one draft entry, answered with an EntryOperationResult. EntityId is the only
 * required member; every other field is an Optional, so each entry property is wrapped separately.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateDraftEntryCommand : ICommandWithResult<EntryOperationResult>
{
    public Optional<int> AccountId { get; set; }

    /// <summary>
    /// Optional&lt;int?&gt; lets the inner value itself be null, which Optional&lt;int&gt; members
    /// such as AccountId cannot hold; ContraAccountId, VatTypeId, AllocationKind,
    /// ContraEntryTypeKind and DueDate use the same nullable form.
    /// </summary>
    public Optional<int?> ActorId { get; set; }

    public Optional<AccountingAllocationKind?> AllocationKind { get; set; }

    public Optional<String> AlternativeAppendixNumber { get; set; }

    public Optional<decimal> Amount { get; set; }

    public Optional<int> AppendixNo { get; set; }

    public Optional<int?> ContraAccountId { get; set; }

    public Optional<EntryKind?> ContraEntryTypeKind { get; set; }

    public Optional<CurrencyEntryInfo> Currency { get; set; }

    public Optional<string> Description { get; set; }

    public Optional<DateTimeOffset?> DueDate { get; set; }

    public required int EntityId { get; set; }

    public Optional<EntryKind> EntryTypeKind { get; set; }

    public Optional<DateTimeOffset> FinancialDate { get; set; }

    public Optional<string> InvoiceIdentifier { get; set; }

    public Optional<bool> IsAmountChangedManually { get; set; }

    public Optional<bool> IsVatEntry { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Planned settlements travel as one whole list of sources inside a single Optional.
    /// </summary>
    public Optional<IList<DraftEntryPlannedSettlementSource>> PlannedSettlements { get; set; }

    public Optional<string> RequisitionNumber { get; set; }

    public Optional<bool> SkipAppendixNumberValidation { get; set; }

    public Optional<int?> VatTypeId { get; set; }
}
