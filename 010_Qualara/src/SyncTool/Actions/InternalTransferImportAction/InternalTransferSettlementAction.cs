/*
 * Builds monthly internal settlement invoices from stock transfers between organizational units.
 * After the step parameters are loaded, it pages through stock transfer operations whose stock
 * date falls in a date range and flattens their entries. It groups the entries by source and
 * destination unit, and turns each pair into one sales invoice in the source unit and one draft
 * purchase invoice in the destination unit. The two unit display names are mapped to actor
 * identifiers through the configured customer and supplier mappings. Each invoice carries a key
 * built from both unit names and the month and year of the range end, and it is created only when
 * no non-discarded invoice with that key exists.
 */
using ExhaustiveMatching;

using System;
using System.Collections.Generic;
using System.Linq;

using Qualara.Core.Config;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.Util;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.InternalTransferImportAction
{
    /// <summary>
    /// Sync action that settles internal stock transfers. ProcessInternal must run SetupParameters
    /// before CreateInvoices, because the mapping, product and date fields it fills start as null.
    /// </summary>
    public class InternalTransferSettlementAction : BaseAction
    {
        public override string ActionName { get; } = "Internal Transfer Settlement";

        /// <summary>
        /// Resolves an organizational unit id to the unit object, whose DisplayName is the key into
        /// both mappings.
        /// </summary>
        private readonly OrganizationalUnitHandler _organizationalUnitHandler = null;
        /// <summary>
        /// Maps a destination unit's DisplayName to the customer actor identifier. It is null until
        /// the "OuCustomerMapping" parameter is read, and CreateInvoices dereferences it without a
        /// check.
        /// </summary>
        private Dictionary<string, string> _ouCustomerMapping = null;
        /// <summary>
        /// Maps a source unit's DisplayName to the supplier actor identifier. It is filled from
        /// "OuSupplierMapping" in the same way as the customer map.
        /// </summary>
        private Dictionary<string, string> _ouSupplierMapping = null;
        /// <summary>
        /// Identifier of the product used for the single priced line on each invoice. It is looked
        /// up separately for the supplier and customer units.
        /// </summary>
        private string _productIdentifier = null;
        /// <summary>
        /// Identifier of the product used for the zero-priced description lines.
        /// </summary>
        private string _textIdentifier = null;
        /// <summary>
        /// A custom range is used only when both this and _optionalToDate are set. Otherwise
        /// GetDateRange falls back to the previous calendar month.
        /// </summary>
        private DateTime? _optionalFromDate = null;
        private DateTime? _optionalToDate = null;
        /// <summary>
        /// Supplies every service client used here. It is shared with the organizational unit
        /// handler.
        /// </summary>
        private readonly InternalTransferServiceResolver _internalTransferServiceResolver = null;

        public InternalTransferSettlementAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            // The resolver must exist before the handler on the next line, because the handler is
            // built from it.
            _internalTransferServiceResolver = new InternalTransferServiceResolver(AppContainer);
            _organizationalUnitHandler = new OrganizationalUnitHandler(_internalTransferServiceResolver);
        }

        /// <summary>
        /// Extends the base parameter list with the six settings that SetupParameters recognizes by
        /// the same names.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var res = base.GetParameters();
            res.Add(new ParameterInfo() { ParameterName = "OuCustomerMapping", SupportOverwrite = false });
            res.Add(new ParameterInfo() { ParameterName = "OuSupplierMapping", SupportOverwrite = false });
            res.Add(new ParameterInfo() { ParameterName = "InvoiceProduct", SupportOverwrite = false });
            res.Add(new ParameterInfo() { ParameterName = "TextProduct", SupportOverwrite = false });
            res.Add(new ParameterInfo() { ParameterName = "OptionalFromDate", SupportOverwrite = false });
            res.Add(new ParameterInfo() { ParameterName = "OptionalToDate", SupportOverwrite = false });
            return res;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionInternalTransferSettlement;
        }

        /// <summary>
        /// Runs the base processing first, then loads parameters from the selected step, then
        /// creates the invoices. The order matters because CreateInvoices reads fields that only
        /// SetupParameters fills.
        /// </summary>
        protected override void ProcessInternal(System.Threading.CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings step = Model.Settings.GetSelectedStepSettings();

            SetupParameters(step);

            CreateInvoices();
        }

        /// <summary>
        /// For each source and destination unit pair, resolves the actors and products, computes
        /// the totals and keys, and then creates the sales and purchase invoices. An exception for
        /// one pair stops the loop, while invoices already created for earlier pairs remain.
        /// </summary>
        private void CreateInvoices()
        {
            Range<DateTimeOffset?> range = GetDateRange();

            StockTransferOperationSortInfo sortInfo = GetStockTransferOperationSortInfo();

            // Groups by the tuple of source and destination unit. Entries A→B, A→B and A→C give
            // two groups, and A→B is a different group from B→A.
            var productTransfers =
                GetStockTransferOperations(range, sortInfo)
                .SelectMany(sto => sto.Entries)
                .GroupBy(ent => (ent.SourceOrganizationalUnitId, ent.DestinationOrganizationalUnitId));

            foreach (var productTransferOuPair in productTransfers)
            {
                int supplierOu = productTransferOuPair.Key.SourceOrganizationalUnitId;
                int customerOu = productTransferOuPair.Key.DestinationOrganizationalUnitId;

                var supplierOrganizationalUnit = _organizationalUnitHandler.GetOrganizationalUnit(supplierOu);
                var customerOrganizationalUnit = _organizationalUnitHandler.GetOrganizationalUnit(customerOu);

                // Lookups use the unit's DisplayName, not its id. A unit name missing from the
                // mapping aborts the whole run.
                if (!_ouCustomerMapping.TryGetValue(customerOrganizationalUnit.DisplayName, out var customerIdentifier))
                {
                    throw new Exception("Cannot resolve customer for organizationalUnit " + customerOrganizationalUnit.DisplayName);
                }

                if (!_ouSupplierMapping.TryGetValue(supplierOrganizationalUnit.DisplayName, out var supplierIdentifier))
                {
                    throw new Exception("Cannot resolve supplier for organizationalUnit " + supplierOrganizationalUnit.DisplayName);
                }

                // Product info is fetched per unit, so the same two identifiers yield
                // unit-specific account numbers for the supplier and customer sides. That is four
                // product lookups per group.
                var transferInfo = new TransferInfo()
                {
                    Entries = productTransferOuPair.ToList(),

                    CustomerOrganizationalUnit = customerOrganizationalUnit,
                    CustomerIdentifier = customerIdentifier,
                    Customer = GetActor(customerIdentifier, "Customer"),

                    SupplierOrganizationalUnit = supplierOrganizationalUnit,
                    SupplierIdentifier = supplierIdentifier,
                    Supplier = GetActor(supplierIdentifier, "Supplier"),

                    SupplierProductInfo = GetProductInfo(_productIdentifier, supplierOu),
                    SupplierTextProductInfo = GetProductInfo(_textIdentifier, supplierOu),
                    CustomerProductInfo = GetProductInfo(_productIdentifier, customerOu),
                    CustomerTextProductInfo = GetProductInfo(_textIdentifier, customerOu),
                };

                transferInfo.Entries.ToList(ent => ent.DestinationOrganizationalUnitId);
                transferInfo.Entries.ToList(ent => ent.SourceOrganizationalUnitId);

                // A null cost price counts as 0. For example, cost 10 × count 3 plus null × count
                // 2 gives 30.
                transferInfo.CostPrice = transferInfo.Entries.Sum(ent => (ent.CostPrice ?? 0m) * ent.Count);

                // The VAT rate comes from the supplier product's sales account in the supplier
                // unit. A missing account or VAT type gives a rate of 0, so prices are treated as
                // having no VAT.
                var salesTax = GetFinancialAccount(transferInfo.SupplierProductInfo.SalesAccountNumber, transferInfo.SupplierOrganizationalUnit.Id)?.VatType?.Rate ?? 0m;
                // A rate of 25 gives a factor of 1.25.
                decimal vatFactor = 1m + salesTax / 100m;
                decimal salesAmount = Math.Round(transferInfo.Entries.Sum(ent => GetSalesAmountWithVat(ent, vatFactor)), 2, MidpointRounding.AwayFromZero);
                transferInfo.InvoiceAmountWithVat = salesAmount;
                transferInfo.InvoiceAmountExVat = Math.Round(salesAmount / vatFactor, 2, MidpointRounding.AwayFromZero);
                // The group always holds at least one entry, so Min and Max cannot fail on an
                // empty sequence.
                transferInfo.MinDate = transferInfo.Entries.Min(ent => ent.StockDate);
                transferInfo.MaxDate = transferInfo.Entries.Max(ent => ent.StockDate);

                // The key's month and year come from the range end, not from the entry dates.
                // GetDateRange always sets To, so the null-forgiving access holds.
                int month = range.To!.Value.Month;
                int year = range.To!.Value.Year;

                transferInfo.InvoiceKey = string.Format(Resource.InvoiceKey, supplierOrganizationalUnit.DisplayName, customerOrganizationalUnit.DisplayName, month, year);
                transferInfo.PurchaseInvoiceKey = string.Format(Resource.PurchaseInvoiceKey, supplierOrganizationalUnit.DisplayName, customerOrganizationalUnit.DisplayName, month, year);

                // The two creations are checked independently, so a rerun after a partial failure
                // creates only the invoice that is still missing.
                CreateInvoiceIfNeeded(supplierOrganizationalUnit, transferInfo);
                CreatePurchaseInvoiceIfNeeded(transferInfo);
            }
        }

        /// <summary>
        /// Creates the customer-side purchase invoice unless the supplier actor already has a
        /// non-discarded purchase invoice whose supplier reference equals PurchaseInvoiceKey.
        /// </summary>
        private void CreatePurchaseInvoiceIfNeeded(TransferInfo transferInfo)
        {
            var purchaseInvoices = _internalTransferServiceResolver.PurchaseInvoiceApiServiceClient.GetPurchaseInvoicesBySupplierReference(new Financial.Web.ServiceClients.GetPurchaseInvoicesBySupplierReferenceRequest()
            {
                SupplierActorId = transferInfo.Supplier.Id,
                SupplierReference = transferInfo.PurchaseInvoiceKey,
            }).UnwrapValue();

            // Discarded purchase invoices are ignored, so discarding one lets the next run
            // recreate it.
            if (purchaseInvoices.Where(pi => pi.State != Financial.Web.ServiceClients.PurchaseInvoiceState.Discarded).Any())
            {
                return;
            }

            var modelUpdates = new List<IModelUpdateContract<Financial.Web.ServiceClients.PurchaseInvoice>>();

            // This adds the header, supplier and main item first. The text lines are appended
            // after them so that their order numbers follow the main item.
            GetModelUpdates(modelUpdates, transferInfo);

            AddTextPurchaseItems(modelUpdates, transferInfo);

            // The purchase invoice is created in the customer unit and left in the Draft state.
            var createRes = _internalTransferServiceResolver.PurchaseInvoiceApiServiceClient.CreatePurchaseInvoice(new Financial.Web.ServiceClients.CreatePurchaseInvoiceCommand()
            {
                OrganizationalUnitId = transferInfo.CustomerOrganizationalUnit.Id.ToOptional<int>(),
                DraftState = Financial.Web.ServiceClients.PurchaseInvoiceState.Draft.ToOptional<Financial.Web.ServiceClients.PurchaseInvoiceState>(),
                ModelUpdates = modelUpdates,
            });

            if (createRes.IsFailed)
            {
                throw new Exception("Could not create purchase invoice " + createRes.Error.Message);
            }
        }

        /// <summary>
        /// Adds one zero-priced purchase line per entry, described by the entry's specification.
        /// The line takes its display name from the customer text product and its financial data
        /// from the customer invoice product. The entries stay in the list's existing order, which
        /// comes from the CreatedAt-descending query, not from stock date.
        /// </summary>
        private void AddTextPurchaseItems(List<IModelUpdateContract<Financial.Web.ServiceClients.PurchaseInvoice>> modelUpdates, TransferInfo transferInfo)
        {
            List<StockTransferEntry> entries = transferInfo.Entries;
            var productInfo = transferInfo.CustomerProductInfo;
            // sortOrder is pre-incremented, so the text lines get orders 2, 3 and so on after the
            // main item's order of 1.
            int sortOrder = 1;
            foreach (var entry in entries)
            {
                string specification = GeLineSpecification(entry);
                var inventory = GetPurchaseDeliveryItemInventoryData(transferInfo.CustomerTextProductInfo, specification);

                var financialData = GetPurchaseInvoiceItemFinancialData(productInfo, transferInfo.CustomerOrganizationalUnit.Id);

                modelUpdates.Add(new Financial.Web.ServiceClients.CreatePurchaseInvoiceItemModelUpdate()
                {
                    Order = Optional.New(++sortOrder),
                    Quantity = 1m,
                    Price = 0m,
                    IsFinancialDataChangedManually = Optional.New(true),
                    InventoryItemData = inventory,
                    FinancialData = financialData,
                    DiscountAmount = 0m,
                    BypassAutomaticPriceChange = true.ToOptional<bool>(),
                    SalesPrice = productInfo.SalesPrice.ToOptional<decimal>(),
                    IsExemptVat = false
                });
            }
        }

        /// <summary>
        /// Asks for the newest operations first. This fixes the order of entries within each group,
        /// which the purchase text lines keep.
        /// </summary>
        private static StockTransferOperationSortInfo GetStockTransferOperationSortInfo()
        {
            return new StockTransferOperationSortInfo
            {
                Property = StockTransferOperationSortProperty.CreatedAt,
                SortDirection = Core.Contract.Api.SortDirection.Descending
            };
        }

        /// <summary>
        /// Creates the supplier-side sales invoice unless a non-discarded invoice with requisition
        /// number equal to InvoiceKey exists. Only the first page of up to 10 results is read, but
        /// one match is enough to skip creation.
        /// </summary>
        private void CreateInvoiceIfNeeded(OrganizationalUnit supplierOrganizationalUnit, TransferInfo transferInfo)
        {
            bool exists = _internalTransferServiceResolver.InvoiceApiServiceClient.GetInvoicesPage(
                new Financial.Web.ServiceClients.GetInvoicesPageRequest()
                {
                    StatesToExclude = new Financial.Web.ServiceClients.InvoiceState[] { Financial.Web.ServiceClients.InvoiceState.Discarded }.ToOptionalIfAny<Financial.Web.ServiceClients.InvoiceState>(),

                    RequisitionNumber = transferInfo.InvoiceKey.ToOptional<string>(),
                    Offset = 0,
                    Count = 10
                }
            )
            .UnwrapValue()
            .Entries.Any();

            if (exists)
            {
                return;
            }

            var modelUpdates = new List<IModelUpdateContract<Financial.Web.ServiceClients.InvoiceModificationContext>>();

            GetModelUpdates(modelUpdates, transferInfo);

            // The sales invoice is created and reserved in the supplier unit. A failure throws
            // without including the service error.
            var createRes = _internalTransferServiceResolver.InvoiceApiServiceClient.CreateInvoiceAndReserve(
                new Financial.Web.ServiceClients.CreateInvoiceAndReserveCommand()
                {
                    OrganizationalUnitId = supplierOrganizationalUnit.Id.ToOptional<int>(),

                    ModelUpdates = modelUpdates
                }
            );

            if (createRes.IsFailed)
            {
                throw new Exception("Invoice creation failed!");
            }
        }

        /// <summary>
        /// Computes a due date. With isRunningMonth, the base moves to the last day of its own
        /// month: 15 Mar becomes 15 Apr, then 1 Apr, then 31 Mar at midnight local time. Positive
        /// paymentDueDays are then added, so 30 days gives 30 Apr. Zero or negative days leave the
        /// date unchanged.
        /// </summary>
        public DateTimeOffset GetDateBasedOnPaymentTerm(DateTimeOffset baseDate, int paymentDueDays, bool isRunningMonth)
        {
            DateTimeOffset date = baseDate;
            if (isRunningMonth)
            {
                var runningMonth = date.AddMonths(1);
                date = new DateTime(runningMonth.Year, runningMonth.Month, 1).AddDays(-1);
            }

            if (paymentDueDays > 0)
            {
                date = date.AddDays(paymentDueDays);
            }

            return date;
        }

        /// <summary>
        /// Builds the sales invoice updates in a fixed order: customer data, header, due date, main
        /// priced item, a date-period text line, and one text line per entry sorted by stock date.
        /// </summary>
        private void GetModelUpdates(
            List<IModelUpdateContract<Financial.Web.ServiceClients.InvoiceModificationContext>> modelUpdates,
            TransferInfo transferInfo)
        {
            List<StockTransferEntry> entries = transferInfo.Entries;
            var productInfo = transferInfo.SupplierProductInfo;
            // The debtor category is looked up for the customer actor in the customer product
            // info's unit. A missing category yields null and default terms.
            var debtorCategory = _internalTransferServiceResolver.DebtorCategoryApiServiceClient.GetActorDebtorCategory(
                new Accounting.Web.ServiceClients.GetActorDebtorCategoryRequest()
                {
                    ActorId = transferInfo.Customer.Id,
                    OrganizationalUnitId = Optional.New(transferInfo.CustomerProductInfo.OrganizationalUnitId)
                }
            ).UnwrapValue().GetValueOrDefault();
            DateTimeOffset invoiceDateBase = transferInfo.MaxDate;
            // The due date is computed from the latest stock date, not from the month-end invoice
            // date. Without a category it equals MaxDate, because days default to 0 and the
            // running-month flag to false.
            DateTimeOffset dueDate = GetDateBasedOnPaymentTerm(invoiceDateBase, debtorCategory?.PaymentTerm?.PaymentDueDays ?? 0, debtorCategory?.PaymentTerm?.IsRunningMonth ?? false);
            var paymentTerm = new Financial.Web.ServiceClients.PaymentTermInfo()
            {
                PaymentDueDays = debtorCategory?.PaymentTerm?.PaymentDueDays ?? 0,
                IsRunningMonth = debtorCategory?.PaymentTerm?.IsRunningMonth ?? false,
                Identifier = debtorCategory?.PaymentTerm?.Identifier ?? string.Empty
            };

            modelUpdates.Add(CreateSetInvoiceCustomerDataModelUpdate(transferInfo.Customer));

            // The invoice is dated at the end of the month of the latest stock date.
            DateTimeOffset invoiceDate = DateUtils.GetMonthEnd(transferInfo.MaxDate);
            modelUpdates.Add(new Financial.Web.ServiceClients.ChangeInvoiceModelUpdate()
            {
                RequisitionNumber = transferInfo.InvoiceKey.ToOptional<string>(),
                InvoiceDate = invoiceDate.ToOptionalNullable<DateTimeOffset>(),
                PaymentTerm = paymentTerm.ToOptional()
            });

            // The main item takes order 1, the date-period text takes 2, and the entry texts take
            // 3 onward.
            int sortOrder = 1;
            var inventory = GetInventoryData(productInfo, transferInfo.CostPrice);
            // One line at quantity 1 carries the whole amount including VAT. Its inventory cost is
            // the summed CostPrice of all entries.
            var invoiceItem = new Financial.Web.ServiceClients.CreateInvoiceItemModelUpdate()
            {
                Order = sortOrder,
                Quantity = 1m,
                Price = transferInfo.InvoiceAmountWithVat,
                FinancialData = GetFinancialData(productInfo, transferInfo.SupplierOrganizationalUnit.Id),
                InventoryItemData = inventory
            };

            modelUpdates.Add(new Financial.Web.ServiceClients.SetInvoicePaymentDueDateModelUpdate()
            {
                IsPaymentDueDateChangedManually = false,
                PaymentDueDate = dueDate
            });

            modelUpdates.Add(invoiceItem as IModelUpdateContract<Financial.Web.ServiceClients.InvoiceModificationContext>);

            DateTimeOffset minDate = entries.Min(ent => ent.StockDate);
            DateTimeOffset maxDate = entries.Max(ent => ent.StockDate);
            // Uses short dates in the current culture. Two line breaks follow the period text so
            // it is separated from what comes after it.
            string dateSpecification = String.Format(Resource.InternalTransferInvoceDatePeriode, minDate.ToString("d"), maxDate.ToString("d")) + Environment.NewLine + Environment.NewLine;

            AddTextItem(modelUpdates, transferInfo, dateSpecification, ++sortOrder);

            foreach (var entry in entries.OrderBy(ent => ent.StockDate))
            {
                string entrySpecification = GeLineSpecification(entry);

                AddTextItem(modelUpdates, transferInfo, entrySpecification, ++sortOrder);
            }
        }

        /// <summary>
        /// Returns the supplier's creditor payment-term due date in the supplier unit, applied to
        /// invoiceDate. It returns null when there is no supplier id or no payment term.
        /// </summary>
        private DateTimeOffset? GetDefaultInvoicePaymentDueDate(TransferInfo transferInfo, DateTimeOffset invoiceDate)
        {
            if (transferInfo?.Supplier?.Id is null)
            {
                return null;
            }

            var preferences = _internalTransferServiceResolver.CreditorCategoryApiServiceClient.GetActorCreditorPreferences(new Accounting.Web.ServiceClients.GetActorCreditorPreferencesRequest
            {
                ActorId = transferInfo.Supplier.Id,
                OrganizationalUnitId = Optional.New(transferInfo.SupplierOrganizationalUnit!.Id)
            }).UnwrapValue().GetValueOrDefault()?.PaymentTerm;
            if (preferences is null)
            {
                return null;
            }

            return GetDateBasedOnPaymentTerm(invoiceDate, preferences.PaymentDueDays, preferences.IsRunningMonth);
        }

        /// <summary>
        /// Builds the purchase invoice updates: the header with expected total and payment data,
        /// the supplier data, then the main item at order 1.
        /// </summary>
        private void GetModelUpdates(List<IModelUpdateContract<Financial.Web.ServiceClients.PurchaseInvoice>> modelUpdates, TransferInfo transferInfo)
        {
            var customerOu = transferInfo.CustomerOrganizationalUnit;
            var productInfo = transferInfo.CustomerProductInfo;
            // Uses the same month-end invoice date as the sales invoice, so both sides share one
            // invoice date.
            DateTimeOffset invoiceDate = DateUtils.GetMonthEnd(transferInfo.MaxDate);
            var paymentDate = GetDefaultInvoicePaymentDueDate(transferInfo, invoiceDate);
            var paymentKind = Financial.Web.ServiceClients.BankPaymentKind.None;
            var paymentInfo = transferInfo.Supplier.PaymentInfo;
            // The payment kind becomes AccountNumber only when both the account number and the
            // clearing number are non-empty. Otherwise it stays None.
            if (!string.IsNullOrEmpty(paymentInfo?.BankAccountNumber) && !string.IsNullOrEmpty(paymentInfo.BankClearingNumber))
            {
                paymentKind = Financial.Web.ServiceClients.BankPaymentKind.AccountNumber;
            }

            var changePurchaseInvoice = new Financial.Web.ServiceClients.ChangePurchaseInvoiceModelUpdate()
            {
                SupplierReference = transferInfo.PurchaseInvoiceKey.ToOptional<string>(),
                InvoiceDate = invoiceDate.ToOptionalNullable<DateTimeOffset>(),
                ExpectedTotal = transferInfo.InvoiceAmountWithVat.ToOptional<decimal>(),
                OrganizationalUnitId = customerOu.Id.ToOptional<int>(),
                PaymentKind = paymentKind.ToOptional<Financial.Web.ServiceClients.BankPaymentKind>(),
                BankAccountNumber = paymentInfo != null ? paymentInfo.BankAccountNumber.ToOptional<string>() : null,
                BankRegistrationNumber = paymentInfo != null ? paymentInfo.BankClearingNumber.ToOptional<string>() : null,
                PaymentDate = paymentDate.New(),
            };

            modelUpdates.Add(changePurchaseInvoice);

            var supplier = transferInfo.Supplier;
            // Here Identification is the actor's ActorText, whereas the sales descriptor uses
            // GetEavIdentifier.
            var supplierDescriptor = new Financial.Web.ServiceClients.SupplierDescriptor
            {
                ActorId = supplier.Id,
                Identification = supplier.ActorText,
                FullName = supplier.OrganizationFieldset.OrganizationName,
            };

            // Only the first address is used. With no address, a null descriptor is wrapped
            // instead.
            var supplierAddress = supplier.Addresses.FirstOrDefault();
            var addressDescriptor = supplierAddress == null
                ? null
                : new Financial.Web.ServiceClients.AddressDescriptor
                {
                    AddressLine1 = supplierAddress.AddressLine1,
                    AddressLine2 = supplierAddress.AddressLine2,
                    Country = supplierAddress.Country,
                    PostalCode = supplierAddress.PostalCode,
                    PostalDistrict = supplierAddress.PostalDistrict,
                };

            // Only the first email is used, and an empty address is not set.
            var email = supplier.Emails.FirstOrDefault();
            modelUpdates.Add(new Financial.Web.ServiceClients.SetPurchaseInvoiceSupplierModelUpdate
            {
                Actor = supplierDescriptor.ToOptional(),
                Address = addressDescriptor.ToOptional(),
                Email = email?.Email?.Address.ToOptionalIfNotEmpty()
            });

            var sortOrder = 1;
            // Quantity 1 at the amount excluding VAT. Without a description, the inventory display
            // name falls back to the product's own name.
            var invoiceItem = new Financial.Web.ServiceClients.CreatePurchaseInvoiceItemModelUpdate()
            {
                Order = sortOrder.ToOptional<int>(),
                Quantity = 1m,
                Price = transferInfo.InvoiceAmountExVat,
                FinancialData = GetPurchaseInvoiceItemFinancialData(productInfo, customerOu.Id),
                InventoryItemData = GetPurchaseDeliveryItemInventoryData(productInfo),
                DiscountAmount = 0m,
                IsExemptVat = false
            };
            modelUpdates.Add(invoiceItem);
        }

        /// <summary>
        /// Appends a zero-priced sales line that carries descriptive text. It uses the supplier
        /// text product's financial data in the supplier unit, a cost of 0, and the text as its
        /// display name.
        /// </summary>
        private void AddTextItem(
            List<IModelUpdateContract<Financial.Web.ServiceClients.InvoiceModificationContext>> modelUpdates,
            TransferInfo transferInfo,
            string entrySpecification,
            int sortOrder)
        {
            var productInfo = transferInfo.SupplierTextProductInfo;
            var supplierOrganizationalUnit = transferInfo.SupplierOrganizationalUnit;

            var financialData = GetFinancialData(productInfo, supplierOrganizationalUnit.Id);
            var inventory = GetInventoryData(productInfo, 0m, entrySpecification);

            var invoiceItem = new Financial.Web.ServiceClients.CreateInvoiceItemModelUpdate()
            {
                Order = sortOrder,
                Quantity = 1m,
                Price = 0m,
                FinancialData = financialData,
                InventoryItemData = inventory
            };

            modelUpdates.Add(invoiceItem as IModelUpdateContract<Financial.Web.ServiceClients.InvoiceModificationContext>);
        }

        /// <summary>
        /// Returns price × count including VAT. A null price counts as 0. Kinds stored with VAT are
        /// returned as is, and the others are multiplied by vatFactor, so 100 × 2 at 1.25 gives
        /// 250.
        /// </summary>
        private static decimal GetSalesAmountWithVat(StockTransferEntry ent, decimal vatFactor)
        {
            var amount = (ent.SalesPrice ?? 0m) * ent.Count;
            return IsSalesPriceStoredWithVat(ent.SalesPriceKind)
                ? amount
                : amount * vatFactor;
        }

        /// <summary>
        /// Treats the SalesPrice-based kinds as excluding VAT and every cost-price-based kind as
        /// including it. Any other enum value throws through ExhaustiveMatch.
        /// </summary>
        private static bool IsSalesPriceStoredWithVat(StockTransferEntrySalesPriceKind kind)
        {
            return kind switch
            {
                StockTransferEntrySalesPriceKind.SalesPrice => false,
                StockTransferEntrySalesPriceKind.SalesPriceMinus25Percents => false,
                StockTransferEntrySalesPriceKind.CostPrice => true,
                StockTransferEntrySalesPriceKind.CostPriceMinus10Percents => true,
                StockTransferEntrySalesPriceKind.CostPriceMinus70Percents => true,
                StockTransferEntrySalesPriceKind.CostPriceMinus90Percents => true,
                StockTransferEntrySalesPriceKind.CostPricePlus10Percents => true,
                StockTransferEntrySalesPriceKind.DefaultCostPrice => true,
                _ => throw ExhaustiveMatch.Failed(kind)
            };
        }

        /// <summary>
        /// Formats one entry's description from the resource template. When the sales price is
        /// null, the line total argument is also null.
        /// </summary>
        private static string GeLineSpecification(StockTransferEntry ent)
        {
            return string.Format(
                Resource.InternalStockTransferLineSpecification,
                ent.Id,
                ent.StockDate.ToString("d"),
                ent.Product.Identifier,
                ent.Product.DisplayName,
                ent.Instance?.Identifier,
                ent.Description,
                ent.Count,
                ent.SalesPrice,
                ent.SalesPrice == null
                    ? null
                    : ent.Count * ent.SalesPrice
            );
        }

        /// <summary>
        /// Looks up one actor by identifier within the given role and loads field sets, emails,
        /// addresses and payment info. It throws when no successful result exists, and
        /// SingleOrDefault throws if more than one does.
        /// </summary>
        private Actors.Web.ServiceClients.Actor GetActor(string identifier, string roleSystemName)
        {
            var actorRes = ActorIdentifiers.GetActorsByIdentifiersCompat(_internalTransferServiceResolver.ActorApiServiceClient,
                new Actors.Web.ServiceClients.GetActorsByIdentifiersRequest()
                {
                    RoleSystemName = roleSystemName,
                    Identifiers = [identifier],
                    PropertiesToLoad =
                        Actors.Web.ServiceClients.ActorProperties.FieldSet |
                        Actors.Web.ServiceClients.ActorProperties.Emails |
                        Actors.Web.ServiceClients.ActorProperties.Addresses |
                        Actors.Web.ServiceClients.ActorProperties.PaymentInfo
                }
            ).UnwrapValue();

            var actorRes2 = actorRes.SingleOrDefault(keyedResult => keyedResult.IsSuccess() && keyedResult.ResultCode == GetResultCode.Success);

            var actor = actorRes2?.UnwrapValue();
            if (actor == null)
            {
                throw new Exception("Cannot resolve actor for identifier " + identifier);
            }

            return actor;
        }

        /// <summary>
        /// Fetches every page of operations whose stock date lies in the range, applying the single
        /// sort setting to each page request.
        /// </summary>
        private IList<StockTransferOperation> GetStockTransferOperations(Range<DateTimeOffset?> range, StockTransferOperationSortInfo stockTransferSourceInfo)
        {
            return EntityByPageRetriever.GetByPages(
                (PageArgs pageArgs) =>
                    new GetStockTransferOperationPageRequest
                    {
                        StockDate = range.ToOptional(),
                        Count = pageArgs.Count,
                        Offset = pageArgs.Offset,
                        SortInfo = new StockTransferOperationSortInfo[] { stockTransferSourceInfo }
                    },
                (GetStockTransferOperationPageRequest r) => _internalTransferServiceResolver.StockTransferApiServiceClient.GetStockTransferOperationPage(r).UnwrapValue()
            );
        }

        /// <summary>
        /// With both optional dates, returns the span from the from-date to the last millisecond of
        /// the to-day: 1 Mar to 31 Mar ends at 31 Mar 23:59:59.999. With only one or neither date
        /// set, it returns the whole previous month in the current offset: a run on 10 Apr yields 1
        /// Mar 00:00 to 31 Mar 23:59:59.999.
        /// </summary>
        private Range<DateTimeOffset?> GetDateRange()
        {
            if (_optionalFromDate != null && _optionalToDate != null)
            {
                return new Range<DateTimeOffset?>(_optionalFromDate.Value, DateUtils.GetNextDayStart(_optionalToDate.Value).AddMilliseconds(-1));
            }
            else
            {
                var nowDate = DateTimeOffset.Now;
                DateTimeOffset firstDayOfNowMonth = new DateTimeOffset(nowDate.Year, nowDate.Month, 1, 0, 0, 0, nowDate.Offset);
                DateTimeOffset firstDayOfPrevMonth = firstDayOfNowMonth.AddMonths(-1);
                DateTimeOffset lastDayOfPrevMonth = firstDayOfNowMonth.AddDays(-1);
                DateTimeOffset lastDayOfPrevMonthEnd = new DateTimeOffset(lastDayOfPrevMonth.Year, lastDayOfPrevMonth.Month, lastDayOfPrevMonth.Day, 23, 59, 59, 999, nowDate.Offset);

                return new Range<DateTimeOffset?>(firstDayOfPrevMonth, lastDayOfPrevMonthEnd);
            }
        }

        /// <summary>
        /// Resolves the identifier to a product id, then fetches that product's info scoped to the
        /// given unit, so account numbers reflect that unit.
        /// </summary>
        private Inventory.Web.ServiceClients.ProductInfo GetProductInfo(string identifier, int organizationalUnitId)
        {
            var prodId = _internalTransferServiceResolver.ProductApiServiceClient.GetProductInfoByIdentifier(new GetProductInfoByIdentifierRequest
            {
                Identifier = identifier,
            }).UnwrapValue().UnwrapValue();

            return _internalTransferServiceResolver.ProductApiServiceClient.GetProductInfo(new GetProductInfoRequest
            {
                Id = prodId.Id,
                OrganizationUnitId = organizationalUnitId.ToOptional<int>(),
            }).UnwrapGetResultValue();
        }

        /// <summary>
        /// Unrecognized parameter names are ignored. The two dates are read through the model's
        /// active-step helper rather than from ParameterValue, with null as the default.
        /// </summary>
        private void SetupParameters(StepSettings settings)
        {
            foreach (var parameter in settings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case "OuCustomerMapping":
                        _ouCustomerMapping = new KeyValueString(parameter.ParameterValue).ParseKeyValueString();
                        break;
                    case "OuSupplierMapping":
                        _ouSupplierMapping = new KeyValueString(parameter.ParameterValue).ParseKeyValueString();
                        break;
                    case "InvoiceProduct":
                        _productIdentifier = parameter.ParameterValue;
                        break;
                    case "TextProduct":
                        _textIdentifier = parameter.ParameterValue;
                        break;
                    case "OptionalFromDate":
                        _optionalFromDate = Model.Settings.GetActiveStepDateTimeOrDefaultParameterValue("OptionalFromDate", defaultValue: null);
                        break;
                    case "OptionalToDate":
                        _optionalToDate = Model.Settings.GetActiveStepDateTimeOrDefaultParameterValue("OptionalToDate", defaultValue: null);
                        break;
                }
            }
        }

        /// <summary>
        /// Fetches a financial account by number within a unit. The VAT rate and VAT account are
        /// taken from it.
        /// </summary>
        private Accounting.Web.ServiceClients.FinancialAccount GetFinancialAccount(int accountNumber, int organizationalUnitId)
        {
            var financialAccount =
                _internalTransferServiceResolver.FinancialAccountApiServiceClient.GetFinancialAccountByNumber(
                    new Accounting.Web.ServiceClients.GetFinancialAccountByNumberRequest()
                    {
                        Number = accountNumber,
                        OrganizationalUnitId = organizationalUnitId.ToOptional<int>()
                    }
                ).UnwrapGetResultValue();

            return financialAccount;
        }

        /// <summary>
        /// A non-null description replaces the product's display name, which is why
        /// IsCustomDisplayNameAllowed is set.
        /// </summary>
        private Financial.Web.ServiceClients.PurchaseDeliveryItemInventoryData GetPurchaseDeliveryItemInventoryData(Inventory.Web.ServiceClients.ProductInfo productInfo, string description = null)
        {
            return new Financial.Web.ServiceClients.PurchaseDeliveryItemInventoryData
            {
                ProductId = productInfo.Id,
                VariantId = null,
                InstanceId = null,
                DisplayName = description ?? productInfo.DisplayName,
                IsCustomDisplayNameAllowed = true,
                IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
                IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                ProductIdentifier = productInfo.ProductIdentifier,
                ProductKind = productInfo.Type,
                ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
                IsProductInstanceRequired = false,
            };
        }

        /// <summary>
        /// The given cost is used as both CostPrice and PurchasePrice. Text lines pass 0, and the
        /// main item passes the summed cost.
        /// </summary>
        private Financial.Web.ServiceClients.SalesItemInventoryData GetInventoryData(Inventory.Web.ServiceClients.ProductInfo productInfo, decimal costPrice, string description = null)
        {
            return new Financial.Web.ServiceClients.SalesItemInventoryData
            {
                ProductId = productInfo.Id,
                VariantId = null,
                InstanceId = null,
                CostPrice = costPrice,
                DisplayName = description ?? productInfo.DisplayName,
                IsCustomDisplayNameAllowed = true,
                IsFinancialAccountChangeAllowed = productInfo.IsFinancialAccountChangeAllowed,
                IsFractionalQuantityAllowed = productInfo.IsFractionalQuantityAllowed,
                IsIntervalSalesPriceUsed = productInfo.IsIntervalSalesPriceSelected,
                IsPriceChangeAllowed = productInfo.IsPriceChangeAllowed,
                ProductIdentifier = productInfo.ProductIdentifier,
                ProductKind = productInfo.Type,
                PurchasePrice = costPrice,
                ShouldBeBookedStandalone = productInfo.ShouldBeBookedStandalone,
                IsProductInstanceRequired = false,
                PredefinedProfitPercent = null
            };
        }

        /// <summary>
        /// VAT data comes from the product's addition stock account in the given unit. That same
        /// account number is also sent as StockAccountNumber.
        /// </summary>
        private Financial.Web.ServiceClients.PurchaseInvoiceItemFinancialData GetPurchaseInvoiceItemFinancialData(Inventory.Web.ServiceClients.ProductInfo productInfo, int supplierOrganizationalUnitId)
        {
            var stockAccountNumber = productInfo.AdditionStockAccountNumber;
            var financialAccount = GetFinancialAccount(stockAccountNumber, supplierOrganizationalUnitId);

            return new Financial.Web.ServiceClients.PurchaseInvoiceItemFinancialData()
            {
                StockAccountNumber = productInfo.AdditionStockAccountNumber,
                SubtractionStockAccountNumber = productInfo.SubtractionStockAccountNumber,
                AdditionStockAccountNumber = productInfo.AdditionStockAccountNumber,
                CostOfSalesAccountNumber = productInfo.CostOfSalesAccountNumber,
                VatRate = financialAccount.VatType?.Rate,
                VatTypeId = financialAccount.VatTypeId,
            };
        }

        /// <summary>
        /// VAT rate and VAT account come from the product's sales account in the given unit.
        /// </summary>
        private Financial.Web.ServiceClients.SalesItemFinancialData GetFinancialData(Inventory.Web.ServiceClients.ProductInfo productInfo, int supplierOrganizationalUnitId)
        {
            var stockAccountNumber = productInfo.SalesAccountNumber;
            var financialAccount = GetFinancialAccount(stockAccountNumber, supplierOrganizationalUnitId);

            return new Financial.Web.ServiceClients.SalesItemFinancialData()
            {
                SaleFinancialAccountNumber = productInfo.SalesAccountNumber,
                DiscountAccountNumber = productInfo.DiscountAccountNumber,
                VatAccountNumber = financialAccount.VatType?.Account?.Number,
                VatRate = financialAccount.VatType?.Rate
            };
        }

        private Financial.Web.ServiceClients.SalesActorDescriptor CreateActorDescriptor(Actors.Web.ServiceClients.Actor actor)
        {
            return new Financial.Web.ServiceClients.SalesActorDescriptor
            {
                ActorId = actor.Id,
                Identification = GetEavIdentifier(actor),
                FullName = actor.ActorText,
                OrganizationIdentifier = actor.OrganizationFieldset?.OrganizationalIdentifier,
            };
        }

        /// <summary>
        /// Returns the string value of the first string-kind EAV field, or null if there is none.
        /// </summary>
        public static string GetEavIdentifier(Actors.Web.ServiceClients.Actor actor)
        {
            return actor.EavFields
                .FirstOrDefault(f => f.EavFieldValue.Field.Type.Kind == EavFieldKind.String)
                ?.EavFieldValue.StringValue;
        }

        /// <summary>
        /// Copies the customer's identity, name fields and an EAN taken from the EAV field whose
        /// system name is "EAN". Email, phone and address are set only when present, so other
        /// fields stay unset.
        /// </summary>
        private Financial.Web.ServiceClients.SetInvoiceCustomerDataModelUpdate CreateSetInvoiceCustomerDataModelUpdate(Actors.Web.ServiceClients.Actor customer)
        {
            var identifier = customer.EavFields
                .FirstOrDefault(f => ((DataField)f.EavFieldValue.Field).SystemName == "EAN")
                ?.EavFieldValue.StringValue;

            var update = new Financial.Web.ServiceClients.SetInvoiceCustomerDataModelUpdate()
            {
                CustomerDescriptor = Optional.New(CreateActorDescriptor(customer)),
                OrganizationIdentifier = Optional.New<string>(customer.OrganizationFieldset?.OrganizationalIdentifier),
                FirstName = Optional.New<string>(customer.PersonFieldset?.FirstName),
                LastName = Optional.New<string>(customer.PersonFieldset?.LastName),
                OrganizationName = Optional.New<string>(customer.OrganizationFieldset?.OrganizationName),
                Ean = string.IsNullOrWhiteSpace(identifier) ? null : Optional.New<string>(identifier)
            };

            // A secondary-kind email is preferred, falling back to the first email of any kind.
            string email = (customer.Emails.FirstOrDefault(it => it.Kind == Core.Contract.Api.Emails.EmailKind.Secondary) ?? customer.Emails.FirstOrDefault())?.Email?.Address;
            if (!string.IsNullOrWhiteSpace(email))
            {
                update.Email = email.ToOptional();
            }

            string phone = customer.Phones?.FirstOrDefault()?.Phone?.Number;
            if (!string.IsNullOrWhiteSpace(phone))
            {
                update.Phone = phone.ToOptional();
            }

            var address = customer.Addresses.FirstOrDefault();
            if (address != null)
            {
                update.Address = CreateAddressDescriptor(address).ToOptional();
            }

            return update;
        }

        /// <summary>
        /// Copies the five address fields into the invoice address descriptor.
        /// </summary>
        private Financial.Web.ServiceClients.AddressDescriptor CreateAddressDescriptor(Address address)
        {
            return new Financial.Web.ServiceClients.AddressDescriptor
            {
                AddressLine1 = address.AddressLine1,
                AddressLine2 = address.AddressLine2,
                Country = address.Country,
                PostalCode = address.PostalCode,
                PostalDistrict = address.PostalDistrict,
            };
        }
    }
}
