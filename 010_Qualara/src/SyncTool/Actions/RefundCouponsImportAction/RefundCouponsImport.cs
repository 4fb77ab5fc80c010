/*
 * Imports refund coupons from an OLE DB source into the refund coupon API, creating new coupons
 * only. Init loads every existing coupon once, and GetDestinationList matches source rows against
 * that cached list. Matching works by numeric identifier, with source identifiers normalized so
 * that leading zeros do not prevent a match. Rows that are not found are registered one by one as
 * point-of-sale coupons, and each row gets its own OperationResult. Updating and deleting are not
 * supported: PersistUpdated and Delete throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.RefundCouponsImportAction
{
    public class RefundCouponsImport : BaseEntityImportV2<ExternalRefundCoupon, RefundCoupon, BaseModificationInfo, BaseImportOptions>
    {
        private readonly IRefundCouponApiServiceClient _refundCouponApiServiceClient;

        /// <summary>
        /// Cache filled in Init and read by GetDestinationList; it stays empty until Init runs.
        /// </summary>
        private IList<RefundCoupon> _refundCoupons = new List<RefundCoupon>();

        public RefundCouponsImport(ModelController modelController, BaseImportOptions importOptions) : base(modelController, importOptions)
        {
            _refundCouponApiServiceClient = AppContainer.Resolve<IRefundCouponApiServiceClient>();
        }

        protected override void Init()
        {
            base.Init();

            // No filter is sent, so every refund coupon is fetched, page by page, before any
            // source rows are compared.
            _refundCoupons = EntityByPageRetriever.GetByPages(args => new GetRefundCouponPageRequest
                {
                    Offset = args.Offset,
                    Count = args.Count,
                },
                request => _refundCouponApiServiceClient.GetRefundCouponPage(request).UnwrapValue());
        }

        /// <summary>
        /// Left empty, because existing coupons are never updated.
        /// </summary>
        protected override void GetModificationInfo(ExternalRefundCoupon source, RefundCoupon destination, BaseModificationInfo baseModificationInfo)
        {
        }

        protected override Dictionary<string, ExternalRefundCoupon> GetSourceList(out bool hasMoreRows, HashSet<string> allIdentifiersInSource)
        {
            hasMoreRows = false;

            IList<ExternalRefundCoupon> refundCoupons = _oleDbDataRetriever.Process(
                (reader, refundCoupon) =>
                    {
                        // A missing identifier becomes an empty string, so the whitespace check
                        // below covers both the null and blank cases.
                        refundCoupon.Identifier = reader.GetStringOrNull(RefundCouponsImportAction.Identifier) ?? "";
                        refundCoupon.Amount = reader.GetDecimalOrDefault(RefundCouponsImportAction.Amount, null, 2);
                        refundCoupon.SoldAt = reader.GetDateTimeOrNull(RefundCouponsImportAction.SoldAt);

                        // The callback returns false for rows whose identifier is blank or
                        // whitespace.
                        return !string.IsNullOrWhiteSpace(refundCoupon.Identifier);
                    },
                out hasMoreRows);

            // Keys are the normalized identifiers, so '042' and '42' in the same batch collide and
            // ToDictionary throws ArgumentException.
            return refundCoupons.ToDictionary(GetSourceIdentifier, src => src);
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalRefundCoupon> sources)
        {
            Dictionary<string, OperationResult> result = new Dictionary<string, OperationResult>();

            foreach (ExternalRefundCoupon refundCouponSource in sources)
            {
                var operationResult = new OperationResult();
                // The result entry is added before validation, so every source row gets an entry
                // even if it fails.
                result.Add(GetSourceIdentifier(refundCouponSource), operationResult);

                // NumberStyles.None accepts only digits after trimming: '42' parses, while '-5',
                // '4,200' and values above int.MaxValue fail and are reported as errors without
                // calling the API.
                if (!int.TryParse(refundCouponSource.Identifier.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out int customNumericIdentifier))
                {
                    operationResult.Add(new Error(ErrorCode.InternalError, $"Refund coupon number '{refundCouponSource.Identifier}' is not a number: give its digits as Identifier.", ""));

                    continue;
                }

                // SoldAt becomes the financial date through new DateTimeOffset(DateTime). That
                // constructor uses a zero offset for a UTC DateTime and the local offset for any
                // other kind. With no SoldAt, the optional is left null.
                Response<int> registerResult = _refundCouponApiServiceClient.RegisterRefundCoupon(new RegisterRefundCouponCommand
                {
                    Kind = RefundCouponKind.PosSale,
                    Amount = refundCouponSource.Amount,
                    CustomNumericIdentifier = Optional.New(customNumericIdentifier),
                    FinancialDate = refundCouponSource.SoldAt.HasValue
                        ? Optional.New(new DateTimeOffset(refundCouponSource.SoldAt.Value))
                        : (Optional<DateTimeOffset>?)null,
                });

                // Only failures are recorded; an empty OperationResult stands for success.
                if (registerResult.IsFailed)
                {
                    operationResult.Add(registerResult.ErrorOrValue.Error);
                }
            }

            return result;
        }

        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalRefundCoupon source, RefundCoupon destination)
        {
            throw new NotSupportedException();
        }

        protected override OperationResult Delete(RefundCoupon destination)
        {
            throw new NotSupportedException();
        }

        protected override IList<RefundCoupon> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Filters the cached list in memory instead of calling the API again for each batch.
            return _refundCoupons.Where(it => identifiersToFetch.Contains(GetDestinationIdentifier(it))).ToList();
        }

        protected override string GetDestinationIdentifier(RefundCoupon dest)
        {
            // Formatted with the invariant culture, so it matches the normalized text produced by
            // GetSourceIdentifier.
            return dest.NumericIdentifier.ToString(CultureInfo.InvariantCulture);
        }

        protected override string GetSourceIdentifier(ExternalRefundCoupon src)
        {
            // normalize the number part so e.g. '0042' matches the destination's '42'
            var identifier = src.Identifier.Trim();
            // A non-numeric identifier is kept trimmed, so it matches no destination and later
            // fails the parse in PersistNew.
            return int.TryParse(identifier, NumberStyles.None, CultureInfo.InvariantCulture, out int numeric)
                ? numeric.ToString(CultureInfo.InvariantCulture)
                : identifier;
        }
    }
}
