using System.Collections.Concurrent;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk
{
    public sealed partial class ProductBulkClient : IThrottledBulkClient
    {
        /// <summary>
        /// Split a stocked variant out of <paramref name="child"/>'s product: give that variant a
        /// new product of its own, with its own identifier, link, codes, suppliers and prices.
        /// </summary>
        /// <returns>
        /// A result without a variant id when the codes, supplier rows or identifier could not be
        /// taken off the old product, or when the new variant could not be created.
        /// </returns>
        public VariantChildResult? ConvertToVariant(int parentId, VariantChildPlan child, IReadOnlyList<int> priceTypeIds, CancellationToken cancellationToken)
        {
            using var _ = TokenContext.BeginScope(Token);
            var product = child.Product;

            var suppliers = Throttle.Measure("read", cancellationToken, () =>
                Resolve<IProductSupplierApiServiceClient>().GetProductSuppliers(new GetProductSuppliersRequest { ProductId = product.Id }).UnwrapValue()
                    .Where(it => !it.VariantId.HasValue).ToList());
            var prices = GetSalesPrices([product.Id], priceTypeIds, cancellationToken).GetValueOrDefault(product.Id) ?? new Dictionary<int, SalesPrice>();
            // Only user-defined codes and the GTIN move, and blank codes are skipped; every other
            // code kind stays on the old product.
            var codes = product.BarCodes.Where(it => it.Kind is ProductBarCodeKind.UserDefined or ProductBarCodeKind.GlobalTradeItemNumber
                                                     && !string.IsNullOrWhiteSpace(it.Code)).ToList();

            // The codes and the identifier must come off the product before the new variant can use them.
            var finished = FreeCodes(product, codes, suppliers);
            // FreeCodes has already put back what it took before reporting the failure, so nothing
            // more is undone here.
            if (finished is not null)
                return new VariantChildResult(null, finished, null, []);

            var create = new CreateProductVariantCommand
            {
                Product = new ProductReference { Id = parentId },
                Identifier = product.Identifier.ToOptional(),
                DisplayName = child.VariantName
            };
            create.ModelUpdates.Add(new ChangeProductVariantModelUpdate
            {
                CostPrice = Optional.New(product.CostPrice),
                DefaultCostPrice = Optional.New(product.DefaultCostPrice)
            });
            foreach (var code in codes)
                create.ModelUpdates.Add(new AddProductVariantBarCodeModelUpdate { Code = code.Code, SupplierId = Optional.New(code.SupplierId) });

            var created = Throttle.Measure("write", cancellationToken, () =>
                Resolve<IProductVariantApiServiceClient>().CreateProductVariant(create));
            // Put the old product back as far as it goes, and name what could not be restored in the error.
            if (created.IsFailed)
            {
                var failure = created.Error?.Message ?? created.Error?.ErrorCode.ToString();
                // FreeCodes returned null, so every row in suppliers was deleted and all of them
                // are restored.
                var restored = Restore(product, codes, suppliers);
                // The failure comes first, then the restore problem, as in "<create error> —
                // restoring X failed: supplier".
                return new VariantChildResult(null, restored is null ? failure : $"{failure} — {restored}", null, []);
            }
            var variantId = created.UnwrapValue().Id;

            var writeErrors = new List<string>();
            // From here the variant exists and is kept. Supplier and price failures are only
            // collected and joined with "; ", and never roll anything back.
            foreach (var supplier in suppliers)
            {
                // The supplier row now hangs on the parent product and points at the new variant.
                var added = Resolve<IProductSupplierApiServiceClient>().CreateProductSupplier(new CreateProductSupplierCommand
                {
                    Product = new ProductReference { Id = parentId },
                    ProductVariant = new ProductVariantReference { Id = variantId }.ToOptional(),
                    SupplierActorId = supplier.SupplierActorId,
                    SupplierIdentifier = string.IsNullOrWhiteSpace(supplier.SupplierIdentifier) ? null : supplier.SupplierIdentifier.ToOptional(),
                    CostPrice = supplier.CostPrice,
                    MarkAsMain = supplier.IsMain.ToOptional(),
                    OrganizationalUnitId = supplier.OrganizationalUnitId.ToOptional()
                });
                if (added.IsFailed)
                    writeErrors.Add(added.Error?.Message ?? added.Error?.ErrorCode.ToString() ?? "supplier");
            }

            if (prices.Count > 0)
            {
                var error = SetVariantSalesPrices(variantId, prices.Select(it => new SetSalePriceModel { SalesPriceTypeId = it.Key, Amount = it.Value.Amount }).ToList(), true);
                if (error is not null)
                    writeErrors.Add(error);
            }

            // Obsolescence layers are read from the old product's id, because the stock is still
            // counted there.
            var layers = ObsolescenceLayers([product.Id], null, cancellationToken)!.GetValueOrDefault(product.Id) ?? [];
            return new VariantChildResult(variantId,
                writeErrors.Count == 0 ? null : string.Join("; ", writeErrors),
                null, layers);
        }

        /// <summary>
        /// Delete the old product when it holds no stock. Otherwise, or when deleting fails,
        /// phase it out with <paramref name="parentId"/> as its replacement.
        /// </summary>
        public (bool Deleted, string? ErrorMessage) CloseOldProduct(int productId, int parentId, bool hasStock)
        {
            using var _ = TokenContext.BeginScope(Token);

            // Deletion is only tried when there is no stock.
            if (!hasStock)
            {
                var deleted = Resolve<IProductApiServiceClient>().DeleteProduct(new DeleteProductCommand { ProductId = productId });
                // Deletion counts only when both the call and its returned result report success.
                // Any other outcome falls through to phasing out, and the delete error is dropped.
                if (!deleted.IsFailed && deleted.UnwrapValue().IsSuccess)
                    return (true, null);
            }

            // Deleted is false here even when the phase-out succeeds, and the message is whatever
            // Update returns.
            return (false, Update(productId,
            [
                new ChangeProductModelUpdate
                {
                    // The parent becomes the replacement, so lookups on the old product can lead
                    // to the new variants.
                    PhasedOut = true.ToOptional(),
                    PhasedOutAt = Optional.New<DateTimeOffset?>(DateTimeOffset.Now),
                    PhasedOutReplaceProductId = Optional.New<int?>(parentId)
                }
            ]));
        }

        /// <summary>Stock adjustment drafts of one unit.</summary>
        public IReadOnlyList<StockJournal> StockAdjustmentJournals(int organizationalUnitId) =>
            StockJournals(organizationalUnitId, StockDraftKind.StockAdjustment);

        /// <summary>
        /// Append the lines to a stock adjustment draft in one request. <c>SuppressAutoBook</c>
        /// keeps the draft from being booked.
        /// </summary>
        public string? CreateVariantStockLines(int stockAppendixId, IReadOnlyList<VariantStockLine> lines, string description)
        {
            using var _ = TokenContext.BeginScope(Token);
            // One timestamp is shared by every line, both as the default StockDate and as the
            // FinancialDate, so the whole batch carries the same moment.
            var now = DateTimeOffset.Now;
            var add = Resolve<IStockDraftEntryApiServiceClient>().CreateStockDraftEntries(new CreateStockDraftEntriesCommand
            {
                StockAppendixId = stockAppendixId,
                StockDraftEntrySources = lines.Select(line =>
                {
                    var source = new CreateStockDraftEntrySource
                    {
                        ProductId = line.ProductId,
                        VariantId = line.VariantId,
                        OrganizationalUnitId = line.OrganizationalUnitId,
                        ProductLocationId = line.LocationId,
                        Count = line.Count,
                        StockDate = line.StockDate ?? now,
                        Description = description.ToOptional(),
                    };
                    // A negative line carries its cost as the initial cost price; other lines carry
                    // the cost price and the financial date.
                    if (line.Count < 0)
                        source.InitialCostPrice = line.CostPrice.ToOptional();
                    else
                    {
                        source.CostPrice = line.CostPrice.ToOptional();
                        source.FinancialDate = now.ToOptional();
                    }
                    return source;
                }).ToList(),
                SuppressAutoBook = true.ToOptional(),
            });
            // Null means the lines were added; otherwise the message, or the error code when there
            // is no message.
            return add.IsFailed ? add.Error?.Message ?? add.Error?.ErrorCode.ToString() : null;
        }

        /// <summary>
        /// Take the identifier, the GTIN and the user-defined codes off the product and delete its
        /// supplier rows, so the new variant can take them. Null when everything is free.
        /// </summary>
        private string? FreeCodes(VariantSource product, IReadOnlyList<ProductBarCode> codes, IReadOnlyList<ProductSupplier> suppliers)
        {
            // The identifier is changed rather than cleared, so the original value becomes free
            // for the variant while the product still has one.
            var freed = new ChangeProductModelUpdate
            {
                Identifier = VariantConversion.OldIdentifier(product.Identifier).ToOptional()
            };
            // The GTIN has to come off the product before the new variant gets it.
            if (codes.Any(it => it.Kind == ProductBarCodeKind.GlobalTradeItemNumber))
                freed.GlobalTradeItemNumber = Optional.New<string?>(null);

            // The identifier, GTIN and user-defined code removals go out in one Update, before any
            // supplier is touched. If it fails, no supplier row has been deleted.
            var updates = new List<IModelUpdateContract<ProductUpdateModel>> { freed };
            updates.AddRange(codes.Where(it => it.Kind == ProductBarCodeKind.UserDefined)
                .Select(it => (IModelUpdateContract<ProductUpdateModel>)new RemoveProductBarCodeModelUpdate { BarCodeId = it.Id }));

            var error = Update(product.Id, updates);
            if (error is not null)
                return error;

            var deleted = new List<ProductSupplier>();
            // Suppliers are deleted one at a time, and each success is recorded so that a later
            // failure can put back exactly those rows.
            foreach (var supplier in suppliers)
            {
                var removed = Resolve<IProductSupplierApiServiceClient>().DeleteProductSupplier(new DeleteProductSupplierCommand { EntityId = supplier.Id });
                if (removed.IsFailed)
                {
                    // Only the rows deleted so far are recreated. A restore problem is reported in
                    // place of the delete error, which then appears only when the restore went
                    // through.
                    return Restore(product, codes, deleted) ?? removed.Error?.Message ?? removed.Error?.ErrorCode.ToString();
                }
                deleted.Add(supplier);
            }
            return null;
        }

        /// <summary>
        /// Give <paramref name="product"/> back everything a failed migration took off it — its
        /// identifier, codes and deleted supplier rows — one part at a time, and say which part
        /// could not be undone.
        /// </summary>
        private string? Restore(VariantSource product, IReadOnlyList<ProductBarCode> codes, IReadOnlyList<ProductSupplier> deletedSuppliers)
        {
            // The original identifier is taken from the product as it was read before the move.
            var codesBack = new ChangeProductModelUpdate
            {
                Identifier = product.Identifier.ToOptional()
            };
            var gtin = codes.FirstOrDefault(it => it.Kind == ProductBarCodeKind.GlobalTradeItemNumber);
            // The GTIN is only written back when one was moved. Otherwise the update leaves that
            // field alone.
            if (gtin is not null)
                codesBack.GlobalTradeItemNumber = Optional.New<string?>(gtin.Code);

            var updates = new List<IModelUpdateContract<ProductUpdateModel>> { codesBack };
            updates.AddRange(codes.Where(it => it.Kind == ProductBarCodeKind.UserDefined)
                .Select(it => (IModelUpdateContract<ProductUpdateModel>)new AddProductBarCodeModelUpdate { Code = it.Code, SupplierId = Optional.New<int?>(it.SupplierId) }));

            var failures = new List<string>();
            // Restoring goes on after a failed Update, so supplier rows are still recreated and
            // every failure is listed.
            var error = Update(product.Id, updates);
            if (error is not null) failures.Add(error);

            foreach (var supplier in deletedSuppliers)
            {
                // Recreated rows are attached to the old product only, with no variant, which
                // matches how they were read.
                var restored = Resolve<IProductSupplierApiServiceClient>().CreateProductSupplier(new CreateProductSupplierCommand
                {
                    Product = new ProductReference { Id = product.Id },
                    SupplierActorId = supplier.SupplierActorId,
                    SupplierIdentifier = string.IsNullOrWhiteSpace(supplier.SupplierIdentifier) ? null : supplier.SupplierIdentifier.ToOptional(),
                    CostPrice = supplier.CostPrice,
                    MarkAsMain = supplier.IsMain.ToOptional(),
                    OrganizationalUnitId = supplier.OrganizationalUnitId.ToOptional()
                });
                if (restored.IsFailed) failures.Add(restored.Error?.Message ?? "supplier");
            }

            // With an identifier of "A1" and a failed supplier: "restoring A1 failed: supplier".
            return failures.Count == 0 ? null : $"restoring {product.Identifier} failed: {string.Join("; ", failures)}";
        }
    }
}
