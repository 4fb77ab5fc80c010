/*
 * Paged query for purchase invoices. It has a flat set of filter properties, most wrapped in
 * Optional and none required, plus the required paging and load-selection members. Count, Offset
 * and the nullable IncludeOverallEntryCount are the members it shares with the other page requests
 * here that implement IGetEntryPageRequestBase. The constructor seeds SortInfo, so a freshly built
 * request can take sort entries without a null check.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesPageRequest : IRequest, IGetEntryPageRequestBase
{
	#region Snapshot Filters

	public Optional<IList<PurchaseInvoiceApprovalState>> ApprovalStates { get; set; }
	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
	public Optional<IList<PurchaseInvoiceState>> ExcludeStates { get; set; }
	public Optional<bool> ExcludeZeroExpectedTotal { get; set; }
	public Optional<bool> ExcludeZeroTotal { get; set; }
	public Optional<Range<decimal?>> ExpectedTotal { get; set; }
	public Optional<BoolFilterOptions> HasAttachments { get; set; }
	public Optional<IList<int>> Ids { get; set; }
	public Optional<NullableDateRangeFilter> InvoiceDate { get; set; }
	public Optional<IReadOnlyList<int>> InvoiceIds { get; set; }
	public Optional<IReadOnlyList<int>> InvoiceIdsToExclude { get; set; }
	public Optional<Range<int?>> NumericIdentifier { get; set; }
	public Optional<int> OperatorUserId { get; set; }
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public Optional<int> OriginalInvoiceId { get; set; }
	public Optional<int> OtherPayerActorId { get; set; }
	public Optional<NullableDateRangeFilter> PaymentDate { get; set; }
	public Optional<IList<BankPaymentKind>> PaymentKinds { get; set; }
	public Optional<IList<int>> ProductIds { get; set; }
	public Optional<IList<int>> ProductInstanceIds { get; set; }
	public Optional<int> PurchaseDeliveryId { get; set; }
	public Optional<int> PurchaseOrderId { get; set; }
	public Optional<Range<decimal?>> RemainingFilter { get; set; }
	public Optional<string> SearchPattern { get; set; }
	public Optional<bool> ShowReadyForPaymentOnly { get; set; }
	/// <summary>
	/// Unlike the filters, this list is not wrapped in Optional. It starts empty from the
	/// constructor and becomes null only if a caller assigns null.
	/// </summary>
	public IList<PurchaseInvoiceSortInfo> SortInfo { get; set; }
	public Optional<IList<PurchaseInvoiceState>> States { get; set; }
	public Optional<string> SubjectPattern { get; set; }
	public Optional<int> SupplierActorId { get; set; }
	public Optional<string> SupplierReferencePattern { get; set; }
	public Optional<Range<decimal?>> Total { get; set; }
	public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

	#endregion

	#region Result Properties

	/// <summary>
	/// Required, so every object initializer must say which invoice properties to load. The
	/// page-entry selection below is Optional and may be left out.
	/// </summary>
	public required PurchaseInvoiceProperties PropertiesToLoad { get; set; }
	public Optional<PurchaseInvoicePageEntryProperties> PageEntryPropertiesToLoad { get; set; }
	public required int Count { get; set; }
	public required int Offset { get; set; }

	/// <summary>
	/// Nullable rather than Optional, so leaving it unset yields null.
	/// </summary>
	public bool? IncludeOverallEntryCount { get; set; }

	#endregion

	/// <summary>
	/// There is no SetsRequiredMembers attribute, so calling this constructor still obliges the
	/// caller to set PropertiesToLoad, Count and Offset.
	/// </summary>
	public GetPurchaseInvoicesPageRequest()
	{
		SortInfo = new List<PurchaseInvoiceSortInfo>();
	}
}
