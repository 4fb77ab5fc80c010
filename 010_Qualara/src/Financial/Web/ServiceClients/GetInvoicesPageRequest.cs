/*
 * Paged invoice query that implements IRequest and IGetEntryPageRequestBase. Count and Offset are
 * required, and each filter is wrapped in Optional. The filters use several range shapes: Range of
 * nullable DateTimeOffset, decimal or int, NullableDateRangeFilter and DecimalRangeFilter. Some
 * filters come as include and exclude pairs, such as invoice ids and states. Their lists are typed
 * as IList or IReadOnlyList, and SortInfo is the only collection the constructor initializes.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoicesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// BoolFilterOptions, while the two Exclude flags below are plain Optional bools.
        /// </summary>
        public Optional<BoolFilterOptions> BasedOnSubscription { get; set; }

        public required int Count { get; set; }

        /// <summary>
        /// Both bounds are nullable, so either end can hold no value.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<int> CustomerId { get; set; }

        public Optional<IList<InvoiceDeliveredByKind>> DeliveredBy { get; set; }

        /// <summary>
        /// Typed long, while most other ids here are int.
        /// </summary>
        public Optional<long> EPayPaymentTransactionId { get; set; }

        public Optional<bool> ExcludePaymentInProcessEqualTotal { get; set; }

        public Optional<bool> ExcludeZeroTotal { get; set; }

        public Optional<BoolFilterOptions> HasBookingError { get; set; }

        /// <summary>
        /// Nullable bool rather than Optional: true, false or null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<InstanceSerialNumberInvoiceFilterKind> InstanceSerialNumberFilterKind { get; set; }

        /// <summary>
        /// A NullableDateRangeFilter, a different shape from the Range values used for CreatedAt
        /// and UpdatedAt.
        /// </summary>
        public Optional<NullableDateRangeFilter> InvoiceDate { get; set; }

        public Optional<IList<int>> InvoiceIds { get; set; }

        /// <summary>
        /// Pairs with InvoiceIds above; the two lists are independent Optional members.
        /// </summary>
        public Optional<IList<int>> InvoiceIdsToExclude { get; set; }

        public Optional<BoolFilterOptions> IsPaymentBlocked { get; set; }

        /// <summary>
        /// Range over nullable ints, so either end can hold no value.
        /// </summary>
        public Optional<Range<int?>> NumericIdentifier { get; set; }

        public required int Offset { get; set; }

        public Optional<int> OperatorUserId { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<int> OriginalInvoiceId { get; set; }

        /// <summary>
        /// IReadOnlyList, so the request exposes no members for changing the list; most other list
        /// filters here use IList.
        /// </summary>
        public Optional<IReadOnlyList<InvoicePaymentCapturedBy>> PaymentCapturedByKind { get; set; }

        public Optional<NullableDateRangeFilter> PaymentDueDate { get; set; }

        /// <summary>
        /// Typed as a list of long, like the long id above.
        /// </summary>
        public Optional<IList<long>> PaymentIdentifiers { get; set; }

        public Optional<IReadOnlyList<InvoicePaymentStateKind>> PaymentStates { get; set; }

        public Optional<IList<int>> ProductIds { get; set; }
        public Optional<IList<int>> ProductInstanceIds { get; set; }

        public Optional<string> ProductInstancePattern { get; set; }

        /// <summary>
        /// Range of nullable decimals, like Total below.
        /// </summary>
        public Optional<Range<decimal?>> RemainingFilter { get; set; }

        public Optional<string> RequisitionNumber { get; set; }

        public Optional<int> SalesOrderId { get; set; }

        public Optional<string> SalesOrderIdentifier { get; set; }

        public Optional<int> SalesOrderItemId { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public IList<InvoiceSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Pairs with StatesToInclude below; each one is an independent Optional list of
        /// InvoiceState.
        /// </summary>
        public Optional<IList<InvoiceState>> StatesToExclude { get; set; }

        public Optional<IList<InvoiceState>> StatesToInclude { get; set; }

        public Optional<Range<decimal?>> Total { get; set; }
        /// <summary>
        /// These three totals use DecimalRangeFilter, while Total above uses Range of nullable
        /// decimal.
        /// </summary>
        public Optional<DecimalRangeFilter> TotalAmountExcludeVat { get; set; }
        public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodes { get; set; }
        public Optional<DecimalRangeFilter> TotalAmountWithoutActionCodesExcludeVat { get; set; }
        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

        public GetInvoicesPageRequest()
        {
            // Keeps SortInfo non-null after construction; all the other collections stay inside
            // Optional wrappers.
            SortInfo = new List<InvoiceSortInfo>();
        }
    }
}
