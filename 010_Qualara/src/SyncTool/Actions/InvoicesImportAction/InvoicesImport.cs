/*
 * Imports invoices from an OLE DB source into the invoice service, as a subclass of the generic
 * financial-entity import that pairs ExternalInvoice rows with service Invoice objects by
 * identifier string. GetSourceList reads and prepares source rows, GetDestinationList loads the
 * matching invoices and fills the shared ProductInstances cache, and GetModificationInfo or
 * GetNewValues record per-field comparisons in a BaseModificationInfo. PersistNew and
 * PersistUpdated both turn the fields flagged as modified into a list of model updates through
 * GetModelUpdates, send it to the invoice service, and then call ProcessAfterPersist, which may
 * set a payment identifier. Lookups that fail while building updates become warnings rather than
 * errors. Deletion throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using CurrencyInfo = Qualara.Financial.Web.ServiceClients.CurrencyInfo;
using static Qualara.SyncTool.Actions.BaseFinancialAction.BaseFinancialEntityImportAction;
using BaseFinancialEntityImport = Qualara.SyncTool.Actions.BaseFinancialAction.BaseFinancialEntityImport<Qualara.SyncTool.Actions.InvoicesImportAction.ExternalInvoice, Qualara.Financial.Web.ServiceClients.Invoice>;

namespace Qualara.SyncTool.Actions.InvoicesImportAction
{
	/// <summary>
	/// Keys on both sides are the invoice identifier as a string, so the numeric source identifier
	/// and the destination's Identifier meet in one dictionary.
	/// </summary>
	public class InvoicesImport : BaseFinancialEntityImport
	{
		/// <summary>
		/// Used to read invoices in batch, to create invoices with reservation and to apply
		/// updates.
		/// </summary>
		private readonly IInvoiceApiServiceClient _invoiceApiServiceClient;
		/// <summary>
		/// Used only by ProcessAfterPersist to set a payment identifier on an invoice already
		/// saved.
		/// </summary>
		private readonly IInvoiceSupportApiServiceClient _invoiceSupportApiServiceClient;

		/// <summary>
		/// Ensures the message about skipped payment identifiers is reported only once.
		/// </summary>
		private bool _paymentIdentifierSkipReported;

		/// <summary>
		/// Both clients are resolved from the AppContainer once here and kept for the life of this
		/// import instance.
		/// </summary>
		public InvoicesImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
		{
			_invoiceApiServiceClient = AppContainer.Resolve<IInvoiceApiServiceClient>();
			_invoiceSupportApiServiceClient = AppContainer.Resolve<IInvoiceSupportApiServiceClient>();
		}

		protected override Dictionary<string, ExternalInvoice> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
		{
			// Assigned first because an out parameter must be set on every path; the retriever
			// call below overwrites it.
			moreRows = false;
			// Null when the step has no such parameter; the value is passed unchanged to
			// GetSourceData for each row read.
			int? forceIdentifierLargerThan =
				Model.Settings.GetSelectedStepSettings().GetIntParameterValueOrNull(BaseFinancialEntityImportAction.ForceIdentifierInHigherRangeThan);

			List<ExternalInvoice> sourceData = _oleDbDataRetriever.Process((reader, externalInvoice) =>
				GetSourceData(externalInvoice, reader, forceIdentifierLargerThan), out moreRows);

			// Rows carrying a PreviousIdentifier report the old-to-new mapping to the model
			// controller before duplicates are dropped, so even rows removed below still register
			// their renaming.
			foreach (ExternalInvoice result in sourceData.Where(sl => sl.PreviousIdentifier.HasValue))
			{
				ModelController.UpdateIdentifier(result.PreviousIdentifier.ToString(), result.Identifier.ToString());
			}

			// Must run before ToDictionary at the end, which throws on a repeated key.
			sourceData = RemoveDuplicates(sourceData, allIdentifiersInSource);
			// Customers and product instances are fetched for the deduplicated rows only.
			FetchCustomers(sourceData);
			FetchInstances(sourceData);

			return sourceData.ToDictionary(GetSourceIdentifier, sl => sl);
		}

		/// <summary>
		/// Fetches all requested invoices in one call with basic properties, keeps only successful
		/// results, and adds the product instances they reference to the shared cache.
		/// </summary>
		protected override IList<Invoice> GetDestinationList(HashSet<string> identifiersToFetch)
		{
			IList<KeyedResult<string, Invoice>> response = _invoiceApiServiceClient
				.GetInvoicesByIdentifiers(
					new GetInvoicesByIdentifiersRequest
					{
						Identifiers = identifiersToFetch.ToList(),
						PropertiesToLoad = InvoiceProperties.Basic
					}).UnwrapValue();

			// Identifiers whose result is not Success are dropped, so they are missing from the
			// returned list rather than raising an error.
			List<Invoice> result = response.Where(response => response.ResultCode == GetResultCode.Success)
				.Select(res => res.UnwrapValue()).ToList();

			// The property pattern skips invoices with no product instance and those whose
			// instance has no id.
			List<int> productInstanceIds =
				result.Where(so => so.ProductInstance is { ProductInstanceId: not null })
					.Select(so => so.ProductInstance.ProductInstanceId.Value).ToList();

			IEnumerable<ProductInstance> instances = GetProductInstances(productInstanceIds);

			// Only instances whose Id is not yet cached are added; for example, with Id 5 cached
			// and instances 5 and 7 loaded, only 7 is appended, which keeps the SingleOrDefault
			// lookups by Id from finding two matches.
			IEnumerable<ProductInstance> productInstancesToAdd = instances.Where(ins => ProductInstances.All(cachedIns => cachedIns.Id != ins.Id));

			ProductInstances.AddRange(productInstancesToAdd);

			return result;
		}

		protected override string GetDestinationIdentifier(Invoice dest) => dest.Identifier;

		/// <summary>
		/// The integer identifier is turned into text, so 1042 becomes "1042" and matches a
		/// destination Identifier of "1042".
		/// </summary>
		protected override string GetSourceIdentifier(ExternalInvoice src) => src.Identifier.ToString();

		/// <summary>
		/// Each call pairs a source value with the invoice's current value under one field key.
		/// Where a source value is null, most customer fields fall back to the resolved customer's
		/// data and address fields to the invoice's own address.
		/// </summary>
		protected override void GetModificationInfo(ExternalInvoice source, Invoice destination, BaseModificationInfo baseModificationInfo)
		{
			Actor customer = GetCustomer(source.CustomerIdentifier);
			AddressDescriptor address = destination.Address;

			// Compares the resolved customer's Id, not the identifier text, with the actor id on
			// the invoice; an unknown customer gives null here.
			baseModificationInfo.AddModificationInfo(CustomerIdentifier, customer?.Id, destination.Customer?.ActorId, 0.1m, true);
			baseModificationInfo.AddModificationInfo(CustomerFullName, source.CustomerFullName ?? customer?.ActorText, destination.Customer?.FullName);
			// When the customer has more than one email, this fallback takes the first one.
			baseModificationInfo.AddModificationInfo(CustomerEmail, source.CustomerEmail ?? customer?.Emails?.FirstOrDefault()?.Email?.Address,
				destination.Email);
			// Has no source or destination value; the condition passed is whether the invoice is
			// historical and lacks a payment identifier, and ProcessAfterPersist reads this field
			// back with IsFieldModified.
			baseModificationInfo.AddModificationInfo(PaymentIdentifier, null, null, 0.1m, true,
				!destination.PaymentIdentifier.HasValue && destination.State == InvoiceState.Historical, true);
			baseModificationInfo.AddModificationInfo(CustomerOrganizationIdentifier, source.CustomerOrganizationIdentifier ?? customer?.OrganizationFieldset?.OrganizationalIdentifier, destination.Customer?.OrganizationIdentifier);
			baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.CustomerPhone, source.CustomerPhone ?? customer?.Phones?.FirstOrDefault()?.Phone?.Number, destination.PhoneNumber);
			baseModificationInfo.AddModificationInfo(CustomerOrganizationName, source.CustomerOrganizationName, destination.Customer?.OrganizationName);
			baseModificationInfo.AddModificationInfo(CustomerEan, source.CustomerEan, destination.Customer?.Ean);
			// A null source line falls back to the invoice's own value, so both sides are equal;
			// source null and invoice "Main St 1" compares "Main St 1" with "Main St 1".
			baseModificationInfo.AddModificationInfo(AddressLine1, source.AddressLine1 ?? address?.AddressLine1, destination.Address?.AddressLine1);
			baseModificationInfo.AddModificationInfo(AddressLine2, source.AddressLine2 ?? address?.AddressLine2, destination.Address?.AddressLine2);
			baseModificationInfo.AddModificationInfo(PostalCode, source.PostalCode ?? address?.PostalCode, destination.Address?.PostalCode);
			baseModificationInfo.AddModificationInfo(PostalDistrict, source.PostalDistrict ?? address?.PostalDistrict, destination.Address?.PostalDistrict);
			// Both sides of this pair read the invoice's address when the source country is null.
			baseModificationInfo.AddModificationInfo(Country, source.Country ?? address?.Country, address?.Country);
			// A code that ByCode cannot resolve is compared as -1 against the invoice's currency
			// id.
			Currency currency = Currencies.ByCode(source.CurrencyCode);
			baseModificationInfo.AddModificationInfo(CurrencyCode, currency?.Id ?? -1, destination.Currency?.CurrencyId, true, null, true);
			baseModificationInfo.AddModificationInfo(CurrencyRate, source.CurrencyRate, destination.Currency?.Rate, 0.1m, true);
			baseModificationInfo.AddModificationInfo(CustomerReferenceNumber, source.CustomerReferenceNumber, destination.CustomerReferenceNumber);
			baseModificationInfo.AddModificationInfo(InternalNote, source.InternalNote, destination.InternalNoteSource);
			// Only the date part is compared, so two values differing only in time of day count as
			// equal.
			baseModificationInfo.AddModificationInfo(InvoiceDate, source.InvoiceDate?.Date, destination.InvoiceDate?.Date);
			baseModificationInfo.AddModificationInfo(IsExemptVat, source.IsExemptVat, destination.IsExemptVat);
			baseModificationInfo.AddModificationInfo(OtherPayerIdentifier, source.OtherPayerIdentifier, destination.OtherPayer?.Identification);
			baseModificationInfo.AddModificationInfo(BaseFinancialEntityImportAction.PaymentTerm, source.PaymentTerm, destination.PaymentTerm?.Identifier);
			baseModificationInfo.AddModificationInfo(PublicNote, source.PublicNote, destination.PublicNoteSource);
			baseModificationInfo.AddModificationInfo(RequisitionNumber, source.RequisitionNumber, destination.RequisitionNumber);
			baseModificationInfo.AddModificationInfo(Subject, source.Subject, destination.Subject);

			// Finds the cached instance by the invoice's instance id so the comparison below is
			// made on instance identifiers; null when the invoice has none or it is not cached.
			ProductInstance currentInstance = destination.ProductInstance?.ProductInstanceId is { } destinationInstanceId
				? ProductInstances.SingleOrDefault(pi => pi.Id == destinationInstanceId)
				: null;

			baseModificationInfo.AddModificationInfo(RelatedProductInstanceIdentifier, source.RelatedProductInstanceIdentifier, currentInstance?.Identifier);
		}

		/// <summary>
		/// Creates one invoice per source row and returns a result keyed by identifier; a row whose
		/// customer cannot be resolved gets a NotExists error and is skipped.
		/// </summary>
		protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalInvoice> source)
		{
			Dictionary<string, OperationResult> result = new Dictionary<string, OperationResult>();

			// Defaults to true when the step has no such parameter.
			bool markHistorical = Model.Settings.GetActiveStepBooleanParameterValue(InvoiceImportAction.MarkHistorical, true);

			foreach (ExternalInvoice externalInvoice in source)
			{
				OperationResult opResult = new OperationResult();
				// The entry is added before any check, so every source row has a result even when
				// it is skipped below; a repeated identifier makes Add throw.
				result.Add(externalInvoice.Identifier.ToString(), opResult);

				Actor customer = GetCustomer(externalInvoice.CustomerIdentifier);

				if (customer == null)
				{
					opResult.Add(new Error(ErrorCode.NotExists,
						string.Format(Resource.WarnCannotFetchCustomer, externalInvoice.CustomerIdentifier), ""));
					continue;
				}

				List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates =
					new List<IModelUpdateContract<InvoiceModificationContext>>();
				// Expects a modification info for this identifier to be present already; the
				// indexer fails otherwise.
				var modificationInfo = _currentModificationInfos[externalInvoice.Identifier.ToString()];
				GetModelUpdates(externalInvoice, modelUpdates, modificationInfo);

				var response = _invoiceApiServiceClient.CreateInvoiceAndReserve(new CreateInvoiceAndReserveCommand
				{
					MarkHistorical = Optional.New<bool>(markHistorical),
					NumericIdentifier = Optional.New<int>(externalInvoice.Identifier),
					OrganizationalUnitId = Optional.New<int>(OrganizationalUnitId),
					ModelUpdates = modelUpdates
				});

				// A failed create records the service error; on success any exception from the
				// after-persist step becomes a warning, so the invoice still counts as created.
				if (response.IsFailed)
				{
					opResult.Errors.Add(response.Error);
				}
				else
				{
					try
					{
						// The step setting stands in for the invoice state here, whereas
						// PersistUpdated reads the loaded invoice's State.
						ProcessAfterPersist(modificationInfo, response.UnwrapValue().Invoice.InvoiceId, markHistorical);
					}
					catch (Exception ex)
					{
						modificationInfo.AddWarning(ex.Message);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Sets the payment identifier on historical invoices when it is requested;
		/// for other invoices the skip is reported once.
		/// </summary>
		private void ProcessAfterPersist(BaseModificationInfo baseModificationInfo, int invoiceInvoiceId, bool isHistorical)
		{
			// Nothing happens unless the comparison flagged PaymentIdentifier.
			if (!baseModificationInfo.IsFieldModified(PaymentIdentifier))
				return;

			// For non-historical invoices the skip is logged at most once per import instance,
			// then silently repeated for later invoices.
			if (!isHistorical)
			{
				if (!_paymentIdentifierSkipReported)
				{
					_paymentIdentifierSkipReported = true;
					Model.Info(Resource.InfoPaymentIdentifierSkippedForDrafts);
				}
				return;
			}

			// Sends only the invoice id; failures surface through EnsureSuccess, which PersistNew
			// turns into a warning while PersistUpdated lets it propagate.
			var setResponse = _invoiceSupportApiServiceClient.SetInvoicePaymentIdentifier(new SetInvoicePaymentIdentifierCommand
			{
				InvoiceId = invoiceInvoiceId
			});
			setResponse.EnsureSuccess();
		}

		/// <summary>
		/// Records raw source values for a new invoice after the base's own values; unlike
		/// GetModificationInfo there is no fallback to customer or address data, the currency is
		/// stored as its code rather than an id, and PaymentIdentifier is not added.
		/// </summary>
		protected override void GetNewValues(ExternalInvoice source, BaseModificationInfo baseModificationInfo)
		{
			base.GetNewValues(source, baseModificationInfo);
			baseModificationInfo.AddNewInfo(CustomerIdentifier, source.CustomerIdentifier);
			baseModificationInfo.AddNewInfo(CustomerFullName, source.CustomerFullName);
			baseModificationInfo.AddNewInfo(CustomerEmail, source.CustomerEmail);
			baseModificationInfo.AddNewInfo(CustomerOrganizationIdentifier, source.CustomerOrganizationIdentifier);
			baseModificationInfo.AddNewInfo(CustomerOrganizationName, source.CustomerOrganizationName);
			baseModificationInfo.AddNewInfo(CustomerEan, source.CustomerEan);
			baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.CustomerPhone, source.CustomerPhone);
			baseModificationInfo.AddNewInfo(AddressLine1, source.AddressLine1);
			baseModificationInfo.AddNewInfo(AddressLine2, source.AddressLine2);
			baseModificationInfo.AddNewInfo(PostalCode, source.PostalCode);
			baseModificationInfo.AddNewInfo(PostalDistrict, source.PostalDistrict);
			baseModificationInfo.AddNewInfo(Country, source.Country);
			baseModificationInfo.AddNewInfo(CurrencyCode, source.CurrencyCode);
			baseModificationInfo.AddNewInfo(CurrencyRate, source.CurrencyRate);
			baseModificationInfo.AddNewInfo(CustomerReferenceNumber, source.CustomerReferenceNumber);
			baseModificationInfo.AddNewInfo(InternalNote, source.InternalNote);
			baseModificationInfo.AddNewInfo(InvoiceDate, source.InvoiceDate);
			baseModificationInfo.AddNewInfo(IsExemptVat, source.IsExemptVat);
			baseModificationInfo.AddNewInfo(OtherPayerIdentifier, source.OtherPayerIdentifier);
			baseModificationInfo.AddNewInfo(BaseFinancialEntityImportAction.PaymentTerm, source.PaymentTerm);
			baseModificationInfo.AddNewInfo(PublicNote, source.PublicNote);
			baseModificationInfo.AddNewInfo(RequisitionNumber, source.RequisitionNumber);
			baseModificationInfo.AddNewInfo(Subject, source.Subject);
			baseModificationInfo.AddNewInfo(RelatedProductInstanceIdentifier, source.RelatedProductInstanceIdentifier);
		}

		/// <summary>
		/// Turns modified-field flags into at most five updates, added in this order: invoice
		/// details, customer data, customer EAN, currency and related product instance. Each is
		/// added only when one of its fields is flagged.
		/// </summary>
		private void GetModelUpdates(ExternalInvoice source, List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates,
			BaseModificationInfo modificationInfo)
		{
			bool changeCustomerReferenceNumber = modificationInfo.IsFieldModified(CustomerReferenceNumber);
			bool changeInternalNote = modificationInfo.IsFieldModified(InternalNote);
			bool changeInvoiceDate = modificationInfo.IsFieldModified(InvoiceDate);
			bool changeIsExemptVat = modificationInfo.IsFieldModified(IsExemptVat);
			bool changeOtherPayer = modificationInfo.IsFieldModified(OtherPayerIdentifier);
			// These sales-order keys only decide whether the details update is built; none of its
			// properties read them.
			bool changeParentSalesOrder = modificationInfo.IsFieldModified(SalesOrdersImportAction.SalesOrdersImportAction.ParentSalesOrder);
			bool changeSalesOrderType = modificationInfo.IsFieldModified(SalesOrdersImportAction.SalesOrdersImportAction.SalesOrderType);
			bool changePaymentTerm = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.PaymentTerm);
			bool changePromisedCompletionDate = modificationInfo.IsFieldModified(SalesOrdersImportAction.SalesOrdersImportAction.PromisedCompletionDate);
			bool changePublicNote = modificationInfo.IsFieldModified(PublicNote);
			bool changeRequisitionNumber = modificationInfo.IsFieldModified(RequisitionNumber);
			bool changeSubject = modificationInfo.IsFieldModified(Subject);

			// An unknown payment term gives a warning and leaves PaymentTerm null, yet the details
			// update is still built because changePaymentTerm stays true.
			PaymentTerm paymentTerm = changePaymentTerm ? PaymentTerms.SingleOrDefault(pt => pt.Identifier == source.PaymentTerm) : null;
			if (changePaymentTerm && paymentTerm == null)
			{
				modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchPaymentTerm, source.PaymentTerm));
			}

			// Any single flag builds the details update; properties whose field is not flagged are
			// left null.
			bool changeDetails = changeCustomerReferenceNumber || changeInternalNote ||
			                     changeInvoiceDate || changeIsExemptVat || changeOtherPayer ||
			                     changeSalesOrderType || changeParentSalesOrder || changePaymentTerm || changePromisedCompletionDate ||
			                     changePublicNote || changeRequisitionNumber || changeSubject;

			// The other payer is resolved like a customer; if it cannot be found a warning is
			// added and OtherPayer stays null.
			Actor otherPayer = changeOtherPayer ? GetCustomer(source.OtherPayerIdentifier) : null;
			if (changeOtherPayer && otherPayer == null)
			{
				modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchCustomer, source.OtherPayerIdentifier));
			}

			// The identification of the other payer takes the source's other payer identifier, the
			// organization identifier the payer's own organizational identifier.
			CustomerDescriptor salesActorDescriptor = changeOtherPayer && otherPayer != null ? new CustomerDescriptor
			{
				ActorId = otherPayer.Id,
				Identification = source.OtherPayerIdentifier,
				OrganizationIdentifier = otherPayer.OrganizationFieldset?.OrganizationalIdentifier,
				FullName = otherPayer.ActorText
			} : null;

			ChangeInvoiceModelUpdate changeInvoiceModelUpdate = changeDetails ? new ChangeInvoiceModelUpdate
			{
				CustomerReferenceNumber = changeCustomerReferenceNumber ? Optional.New<string>(source.CustomerReferenceNumber) : null,
				InternalNoteSource = changeInternalNote ? Optional.New<string>(source.InternalNote) : null,
				InvoiceDate = changeInvoiceDate && source.InvoiceDate != null ? Optional.New<DateTimeOffset?>(source.InvoiceDate.Value) : null,
				IsExemptVat = changeIsExemptVat ? Optional.New<bool>(source.IsExemptVat ?? false) : null,
				OtherPayer = salesActorDescriptor != null ? Optional.New<CustomerDescriptor>(salesActorDescriptor) : null,
				PaymentTerm = paymentTerm != null
					? Optional.New<PaymentTermInfo>(new PaymentTermInfo
					{
						Identifier = paymentTerm.Identifier,
						IsRunningMonth = paymentTerm.IsRunningMonth,
						PaymentDueDays = paymentTerm.PaymentDueDays
					})
					: null,
				PublicNoteSource = changePublicNote ? Optional.New<string>(source.PublicNote) : null,
				RequisitionNumber = changeRequisitionNumber ? Optional.New<string>(source.RequisitionNumber) : null,
				Subject = changeSubject ? Optional.New<string>(source.Subject) : null
			} : null;

			if (changeInvoiceModelUpdate != null)
			{
				modelUpdates.Add(changeInvoiceModelUpdate);
			}

			bool changeCustomerIdentifier = modificationInfo.IsFieldModified(CustomerIdentifier);
			bool changeCustomerFullName = modificationInfo.IsFieldModified(CustomerFullName);
			bool changeCustomerOrganizationIdentifier = modificationInfo.IsFieldModified(CustomerOrganizationIdentifier);
			bool changeCustomerOrganizationName = modificationInfo.IsFieldModified(CustomerOrganizationName);
			bool changeCustomerEmail = modificationInfo.IsFieldModified(CustomerEmail);
			bool changeCustomerPhone = modificationInfo.IsFieldModified(BaseFinancialEntityImportAction.CustomerPhone);
			bool changeCustomerData = changeCustomerFullName || changeCustomerOrganizationIdentifier ||
			                          changeCustomerOrganizationName || changeCustomerEmail || changeCustomerPhone ||
			                          changeCustomerIdentifier;

			// Only these three flags need the customer descriptor; email, phone or organization
			// name changes alone still fetch the customer but raise no warning when it is missing.
			bool customerWillChange = changeCustomerIdentifier || changeCustomerOrganizationIdentifier || changeCustomerFullName;

			Actor customer = changeCustomerData ? GetCustomer(source.CustomerIdentifier) : null;
			if (customerWillChange && customer == null)
			{
				modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchCustomer, source.CustomerIdentifier));
			}

			// Organization id and full name come from the source only when that field is flagged;
			// otherwise from the customer record, so with just CustomerIdentifier flagged both
			// come from the customer, the name via GetCustomerFullName and then ActorText.
			SalesActorDescriptor customerData = customerWillChange && customer != null ? new SalesActorDescriptor
			{
				ActorId = customer.Id,
				Identification = source.CustomerIdentifier,
				OrganizationIdentifier = (changeCustomerOrganizationIdentifier ? source.CustomerOrganizationIdentifier : null)
					?? customer.OrganizationFieldset?.OrganizationalIdentifier,
				FullName = (changeCustomerFullName ? source.CustomerFullName : null) ?? GetCustomerFullName(customer) ?? customer.ActorText
			} : null;

			bool changeCustomerAddress = modificationInfo.IsFieldModified(AddressLine1) || modificationInfo.IsFieldModified(AddressLine2) ||
			                             modificationInfo.IsFieldModified(PostalCode) || modificationInfo.IsFieldModified(PostalDistrict) ||
			                             modificationInfo.IsFieldModified(Country);

			// The customer's first stored address is used only when the customer identifier itself
			// changes.
			Core.Contract.Api.Addresses.Address address = changeCustomerIdentifier && customer != null
				? customer.Addresses?.FirstOrDefault()
				: null;

			// The choice rests on AddressLine1 alone: if it is null and the customer has an
			// address, all five fields come from the customer, even a postal code the source did
			// give.
			bool copyAddressFromCustomer = source.AddressLine1 == null && address != null;

			// Because && binds tighter than ||, this reads changeCustomerAddress ||
			// (changeCustomerIdentifier && address != null).
			AddressDescriptor customerAddress = changeCustomerAddress || changeCustomerIdentifier && address != null
				? new AddressDescriptor
				{
					AddressLine1 = copyAddressFromCustomer ? address?.AddressLine1 : source.AddressLine1,
					AddressLine2 = copyAddressFromCustomer ? address?.AddressLine2 : source.AddressLine2,
					PostalCode = copyAddressFromCustomer ? address?.PostalCode : source.PostalCode,
					PostalDistrict = copyAddressFromCustomer ? address?.PostalDistrict : source.PostalDistrict,
					Country = copyAddressFromCustomer ? address?.Country : source.Country
				}
				: null;

			// First and last name are sent only with the descriptor, and customer is non-null
			// whenever the descriptor is, so reading its PersonFieldset here cannot hit a null
			// customer.
			SetInvoiceCustomerDataModelUpdate customerDataModelUpdate = changeCustomerData || changeCustomerAddress
				? new SetInvoiceCustomerDataModelUpdate
				{
					CustomerDescriptor = customerData != null ? Optional.New<SalesActorDescriptor>(customerData) : null,
					OrganizationIdentifier =
						changeCustomerOrganizationIdentifier ? Optional.New<string>(source.CustomerOrganizationIdentifier) : null,
					OrganizationName = changeCustomerOrganizationName ? Optional.New<string>(source.CustomerOrganizationName) : null,
					FirstName = customerData != null ? Optional.New<string>(customer.PersonFieldset?.FirstName) : null,
					LastName = customerData != null ? Optional.New<string>(customer.PersonFieldset?.LastName) : null,
					Phone = changeCustomerPhone ? Optional.New<string>(source.CustomerPhone) : null,
					Email = changeCustomerEmail ? Optional.New<string>(source.CustomerEmail) : null,
					Address = customerAddress != null ? Optional.New<AddressDescriptor>(customerAddress) : null
				}
				: null;

			if (customerDataModelUpdate != null)
			{
				modelUpdates.Add(customerDataModelUpdate);
			}

			// A flagged EAN that is blank sends no update.
			if (modificationInfo.IsFieldModified(CustomerEan) && !String.IsNullOrWhiteSpace(source.CustomerEan))
			{
				modelUpdates.Add(new SetInvoiceCustomerEanModelUpdate
				{
					Ean = Optional.New<string>(source.CustomerEan),
				});
			}

			bool changeCurrencyCode = modificationInfo.IsFieldModified(CurrencyCode);
			bool changeCurrencyRate = modificationInfo.IsFieldModified(CurrencyRate);
			bool changeCurrency = changeCurrencyCode || changeCurrencyRate;

			// The code is looked up only when it is flagged, so a change of rate alone sends a
			// CurrencyInfo with CurrencyId null; an unknown code does the same after a warning.
			int? currencyId = changeCurrencyCode ? Currencies.ByCode(source.CurrencyCode)?.Id : null;

			if (changeCurrencyCode && currencyId == null)
			{
				modificationInfo.AddWarning(string.Format(Resource.WarnCurrencyCodeNotFound, source.CurrencyCode));
			}

			CurrencyInfo currency = changeCurrency ? new CurrencyInfo
			{
				Rate = source.CurrencyRate,
				CurrencyId = currencyId
			} : null;

			if (currency != null)
			{
				modelUpdates.Add(new ChangeInvoiceCurrencyModelUpdate
				{
					Currency = currency
				});
			}

			var changeRelatedProductInstanceIdentifier = modificationInfo.IsFieldModified(RelatedProductInstanceIdentifier);
			// An empty source identifier skips the lookup, which then leads to the warning below;
			// SingleOrDefault throws if two cached instances share an identifier.
			ProductInstance productInstance = changeRelatedProductInstanceIdentifier && !string.IsNullOrEmpty(source.RelatedProductInstanceIdentifier)
				? ProductInstances.SingleOrDefault(pi => pi.Identifier == source.RelatedProductInstanceIdentifier)
				: null;

			if (changeRelatedProductInstanceIdentifier && productInstance == null)
			{
				modificationInfo.AddWarning(string.Format(Resource.WarnCannotFetchRelatedProductInstances, source.RelatedProductInstanceIdentifier));
			}

			if (changeRelatedProductInstanceIdentifier && productInstance != null)
			{
				modelUpdates.Add(new SetInvoiceProductInstanceModelUpdate
				{
					ProductInstance = new SalesProductInstanceReference
					{
						DisplayValue = productInstance.DisplayName,
						ProductId = productInstance.Product.Id,
						ProductInstanceId = productInstance.Id
					}
				});
			}
		}

		/// <summary>
		/// Applies the same update list to the existing invoice by its Id; the historical check
		/// uses the State loaded before this update.
		/// </summary>
		protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalInvoice source, Invoice destination)
		{
			OperationResult operationResult = new OperationResult();
			List<IModelUpdateContract<InvoiceModificationContext>> modelUpdates = new List<IModelUpdateContract<InvoiceModificationContext>>();
			GetModelUpdates(source, modelUpdates, modificationModel);

			var changeResponse = _invoiceApiServiceClient.UpdateInvoice(new UpdateInvoiceCommand()
			{
				EntityId = destination.Id,
				ModelUpdates = modelUpdates
			});

			if (changeResponse.IsFailed)
			{
				operationResult.Add(changeResponse.Error);
			}
			else
			{
				// Unlike PersistNew, an exception from this call is not caught here.
				ProcessAfterPersist(modificationModel, destination.Id, destination.State == InvoiceState.Historical);
			}

			return operationResult;
		}

		/// <summary>
		/// Deletion is not supported, so any call throws.
		/// </summary>
		protected override OperationResult Delete(Invoice newEntity)
		{
			throw new NotSupportedException();
		}
	}
}
