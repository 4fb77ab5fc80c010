/*
 * Imports supplier rows from an OLE DB source and reconciles them with existing supplier actors,
 * then exposes that import as a runnable action. SuppliersImportAction lists the accepted columns
 * and, when run, builds the options and hands them to a new SuppliersImport. SuppliersImport hooks
 * the base import pipeline at several points. Init loads the unit's accounts. GetSourceList adds
 * the supplier columns to each row. GetDestinationList enriches each actor with its creditor
 * preferences. GetModificationInfo records the differences, AddModelUpdates turns bank changes
 * into one payment-info update, and PersistUpdated writes the cost defaults through a separate
 * creditor call. PersistUpdated resolves account numbers against the list that Init loads, so Init
 * must have run first.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Data;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.SuppliersImportAction
{
    /// <summary>
    /// Hooks supplier-specific columns into the shared customer/supplier import. The base receives
    /// "SupplierIdentifier" as the identifier field and "Supplier" as the actor kind.
    /// </summary>
    public class SuppliersImport : BaseCustomersOrSuppliersImport<ExternalSupplier, ExtendedSupplierActor, ModificationInfo, BaseActorImportOptions>
    {
        private readonly CreditorCategoryApiServiceClient
            _creditorCategoryApiServiceClient;
        private readonly AccountApiServiceClient
            _accountApiServiceClient;
        /// <summary>
        /// Holds every account of the organizational unit, loaded once in Init. PersistUpdated uses
        /// it to turn a source account number into an account id. It stays null until Init runs.
        /// </summary>
        private IList<IAccount> _accounts;

        public SuppliersImport(ModelController modelController, BaseActorImportOptions importOptions) :
            base(modelController, "SupplierIdentifier", "Supplier", importOptions)
        {
            _creditorCategoryApiServiceClient = AppContainer
                .Resolve<CreditorCategoryApiServiceClient>();
            _accountApiServiceClient = AppContainer
                .Resolve<AccountApiServiceClient>();
        }

        protected override void Init()
        {
            base.Init();
            // Scopes the account list to the current organizational unit, so a number that exists
            // only in another unit is not found later.
            _accounts = _accountApiServiceClient.GetAllAccounts(
                new()
                {
                    OrganizationalUnitId = OrganizationalUnitId.ToOptional()
                }).UnwrapValue();
        }

        protected override void GetModificationInfo(ExternalSupplier source,
                ExtendedSupplierActor destination, ModificationInfo modificationInfo)
        {
            base.GetModificationInfo(source, destination, modificationInfo);

            string creditorCategory = source.CreditorCategory;
            // Treats null and empty as equal, so a blank source category against a null actor
            // category is not a change. For example, "" versus null compares "" with "" and
            // records nothing. NewCategory is set only on a real difference.
            if ((creditorCategory ?? string.Empty) != (destination.Category ?? string.Empty))
            {
                modificationInfo.NewCategory = creditorCategory;
                modificationInfo.AddModificationInfo(
                    BaseActorImportSupportedColumns.Category, source.CreditorCategory,
                    destination.Category, geq: true);
            }

            modificationInfo.AddModificationInfo(SuppliersImportSupportedColumns.BankAccountNumber,
                source.BankAccountNumber, destination.BankAccountNumber, geq: true);

            modificationInfo.AddModificationInfo(SuppliersImportSupportedColumns.BankRegistrationNumber,
                source.BankRegistrationNumber, destination.BankRegistrationNumber, geq: true);

            // The actor may be absent. In that case all three payment fields are compared against
            // null, and any source value counts as modified.
            var paymentInfo = destination.Actor?.PaymentInfo;
            modificationInfo.AddModificationInfo(SuppliersImportSupportedColumns.Iban,
                source.Iban, paymentInfo?.InternationalBankAccountNumber, geq: true);
            modificationInfo.AddModificationInfo(SuppliersImportSupportedColumns.Bic,
                source.Bic, paymentInfo?.BankIdentifierCode, geq: true);
            modificationInfo.AddModificationInfo(SuppliersImportSupportedColumns.BankAccountCurrency,
                source.BankAccountCurrency, paymentInfo?.BankAccountCurrencyCode, geq: true);

            // Compares against DefaultCostAccount, which GetDestinationList fills only when the
            // preferences lookup succeeds.
            modificationInfo.AddModificationInfo(
                SuppliersImportSupportedColumns.DefaultCostAccount,
                source.DefaultCostAccountNumber,
                destination.DefaultCostAccount, 0.0m, geq: true);
            modificationInfo.AddModificationInfo(
                SuppliersImportSupportedColumns.DefaultCostText,
                source.DefaultCostText,
                destination.DefaultCostText, geq: true);
        }

        protected override IList<ExtendedSupplierActor> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            IList<ExtendedSupplierActor> destList = base.GetDestinationList(identifiersToFetch);

            // Sends one preferences request per destination actor, so the number of calls grows
            // with the size of the fetched list.
            foreach (var item in destList)
            {
                var getPreferencesResult = _creditorCategoryApiServiceClient
                    .GetActorCreditorPreferences(new()
                    {
                        ActorId = item.Actor.Id,
                        OrganizationalUnitId = OrganizationalUnitId.ToOptional()
                    }).UnwrapValue();
                // For a non-success result the actor's cost defaults are left untouched, so the
                // comparison sees whatever they held before.
                if (getPreferencesResult.ResultCode == Core.Contract.Api.Response.Result.GetResultCode.Success)
                {
                    var prefs = getPreferencesResult.UnwrapValue();
                    // A preference without an account yields a null number rather than an error.
                    item.DefaultCostAccount = prefs.DefaultDraftEntryAccount?.Number;
                    item.DefaultCostText = prefs.DefaultDraftEntryDescription;
                }
            }

            return destList;
        }

        protected override void AddModelUpdates(ModificationInfo modificationInfo,
                ExternalSupplier source, List<IModelUpdateContract<Actor>> modelUpdates)
        {
            base.AddModelUpdates(modificationInfo, source, modelUpdates);

            // Account number and registration number are treated as one unit. If only the
            // registration number changed, the update still carries both source values.
            bool bankAccountIsModified = modificationInfo.IsFieldModified(
                SuppliersImportSupportedColumns.BankAccountNumber) ||
                    modificationInfo.IsFieldModified(
                        SuppliersImportSupportedColumns.BankRegistrationNumber);
            bool ibanIsModified = modificationInfo.IsFieldModified(
                SuppliersImportSupportedColumns.Iban);
            bool bicIsModified = modificationInfo.IsFieldModified(
                SuppliersImportSupportedColumns.Bic);
            bool bankAccCurrencyIsModified = modificationInfo.IsFieldModified(
                SuppliersImportSupportedColumns.BankAccountCurrency);

            // Adds a single payment update only when at least one payment field changed. Fields
            // that did not change are left null instead of wrapped in Optional.New.
            if (bankAccountIsModified || ibanIsModified
                || bicIsModified || bankAccCurrencyIsModified)
            {
                modelUpdates.Add(new ChangePaymentInfoModelUpdate
                {
                    BankAccountNumber = bankAccountIsModified
                        ? Optional.New(source.BankAccountNumber)
                        : null,
                    BankClearingNumber = bankAccountIsModified
                        ? Optional.New(source.BankRegistrationNumber)
                        : null,
                    InternationalBankAccountNumber = ibanIsModified
                        ? Optional.New(source.Iban?.Replace(" ", ""))
                        : null,
                    BankIdentifierCode = bicIsModified
                        ? Optional.New(source.Bic?.Trim())
                        : null,
                    BankAccountCurrencyCode = bankAccCurrencyIsModified
                        ? Optional.New(source.BankAccountCurrency?.Trim())
                        : null
                });
            }
        }

        protected override OperationResult PersistUpdated(ModificationInfo modificationModel,
            ExternalSupplier source, ExtendedSupplierActor destination)
        {
            // The base persist runs first. Its result then collects any error from the creditor
            // call, so both outcomes are returned together.
            OperationResult result = base.PersistUpdated(modificationModel, source, destination);

            bool defaultCostAcc = modificationModel.IsFieldModified(
                SuppliersImportSupportedColumns.DefaultCostAccount);
            bool defaultCostTxt = modificationModel.IsFieldModified(
                SuppliersImportSupportedColumns.DefaultCostText);

            // Skips the creditor call entirely when neither cost default changed.
            if (!defaultCostAcc && !defaultCostTxt)
            {
                return result;
            }

            IAccount? account = null;
            // Leaves the account null when the source has no number or no account matches. More
            // than one account with the same number makes SingleOrDefault throw.
            if (source.DefaultCostAccountNumber.HasValue)
            {
                account = _accounts.SingleOrDefault(acc =>
                                        acc.Number == source.DefaultCostAccountNumber.Value);
            }
            // Sends both defaults even if only one changed. The description is always sent with
            // inheritance off, even when the source text is null. The account override is sent
            // only when a matching account was found. The call blocks on the async result.
            Response<Unit> response = _creditorCategoryApiServiceClient
                .UpdateActorsCreditorCategoryAsync(new()
                {
                    ActorIds = [destination.Actor.Id],
                    OrganizationalUnitId = OrganizationalUnitId,
                    DefaultDraftEntryDescription = new DescriptionOverride()
                    {
                        Description = source.DefaultCostText,
                        InheritFromCategory = false
                    }.ToOptional(),
                    DefaultDraftEntryAccount = account != null 
                        ? new EntityIdOverride()
                        {
                            EntityId = account.Id,
                            InheritFromCategory = false
                        }.ToOptional()
                        : null
                }).GetAwaiter().GetResult();

            // A failure is added to the result instead of thrown, so processing can go on to the
            // next supplier.
            if (response.IsFailed)
            {
                result.Add(response.Error);
            }

            return result;
        }

        protected override Dictionary<string, ExternalSupplier> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;

            // For each record, the callback fills the supplier-only fields and then lets
            // GetSourceData fill the shared actor fields and produce the returned value.
            var dataSet = _oleDbDataRetriever.Process(
                new ProcessRecord<ExternalSupplier>((reader, supplier) =>
            {
                supplier.CreditorCategory = reader.GetStringOrNull(BaseActorImportSupportedColumns.Category);
                supplier.BankRegistrationNumber = reader.GetStringOrNull(SuppliersImportSupportedColumns.BankRegistrationNumber);
                supplier.BankAccountNumber = reader.GetStringOrNull(SuppliersImportSupportedColumns.BankAccountNumber);
                supplier.Iban = reader.GetStringOrNull(SuppliersImportSupportedColumns.Iban);
                supplier.Bic = reader.GetStringOrNull(SuppliersImportSupportedColumns.Bic);
                supplier.BankAccountCurrency = reader.GetStringOrNull(SuppliersImportSupportedColumns.BankAccountCurrency);
                supplier.DefaultCostText = reader.GetStringOrNull(SuppliersImportSupportedColumns.DefaultCostText);
                // Reads the cost account as a nullable int. PersistUpdated searches the accounts
                // only when a value is present.
                supplier.DefaultCostAccountNumber = reader.GetIntOrNull(SuppliersImportSupportedColumns.DefaultCostAccount);

                return GetSourceData(reader, supplier);
            }), out moreRows);

            // Duplicates must be removed first, because ToDictionary throws on a repeated
            // identifier key.
            dataSet = RemoveDuplicates(dataSet, allIdentifiersInSource);

            return dataSet.ToDictionary(GetSourceIdentifier, src => src);
        }
    }

    /// <summary>
    /// Runnable "Suppliers" action. It publishes the accepted columns and default parameters, and
    /// on processing starts a SuppliersImport.
    /// </summary>
    public class SuppliersImportAction : BaseActorImportAction.BaseActorImportAction, IImportAction
    {
        public override string ActionName { get; } = "Suppliers";

        public SuppliersImportAction(ModelController modelController)
            : base("Identifier", modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionSuppliers;
        }

        /// <summary>
        /// Calls Init before building the list. The result is the fixed column names followed by
        /// the supplier attribute fields, each prefixed with AttributePrefix.
        /// </summary>
        protected override List<string> GetNonIdentifierColumns()
        {
            Init();

            var fields = new List<string>
            {
                BaseActorImportSupportedColumns.Identifier,
                BaseActorImportSupportedColumns.FirstName,
                BaseActorImportSupportedColumns.LastName,
                BaseActorImportSupportedColumns.AddressLine1,
                BaseActorImportSupportedColumns.AddressLine2,
                BaseActorImportSupportedColumns.ZipCode,
                BaseActorImportSupportedColumns.City,
                BaseActorImportSupportedColumns.Country,
                BaseActorImportSupportedColumns.Phone,
                BaseActorImportSupportedColumns.Fax,
                BaseActorImportSupportedColumns.CompanyTaxNumber,
                BaseActorImportSupportedColumns.Sex,
                BaseActorImportSupportedColumns.Mobile,
                BaseActorImportSupportedColumns.Email,
                BaseActorImportSupportedColumns.Web,
                BaseActorImportSupportedColumns.Ssn,
                BaseActorImportSupportedColumns.Organization,
                BaseActorImportSupportedColumns.Category,
                BaseActorImportSupportedColumns.PaymentTerm,
                SuppliersImportSupportedColumns.BankRegistrationNumber,
                SuppliersImportSupportedColumns.BankAccountNumber,
                SuppliersImportSupportedColumns.Iban,
                SuppliersImportSupportedColumns.Bic,
                SuppliersImportSupportedColumns.BankAccountCurrency,
                SuppliersImportSupportedColumns.DefaultCostAccount,
                SuppliersImportSupportedColumns.DefaultCostText
            };


            // These actor field system names are passed to InitializeActorFields as exclusions, so
            // they never appear as attribute columns.
            string[] excludedActorFields = new string[]
            {
                "Addresses",
                "Avatar",
                "SupplierIdentifier",
                "Emails",
                "OrganizationName",
                "OrganizationVATTaxRegistrationIdentifier",
                "PersonFirstName",
                "PersonLastName",
                "PersonMiddleName",
                "Phones",
                "WebAddresses",
                "OrganizationalIdentifier"
            };

            InitializeActorFields(["Supplier"], excludedActorFields);
            var supplierActorFields = _actorFields
                .Select(af => AttributePrefix + af.SystemName)
                .ToList();

            // Union keeps the fixed columns first and drops any name that appears in both lists.
            return fields.Union(supplierActorFields).ToList();
        }

        public override List<ParameterInfo> GetParameters()
        {
            // By default the action allows both creating new suppliers and updating existing ones.
            return
            [
                new ParameterInfo { ParameterName = "AllowCreate", ParameterValue = "true" },
                new ParameterInfo { ParameterName = "AllowUpdate", ParameterValue = "true" }
            ];
        }

        /// <summary>
        /// The base processing runs before the import is built. PrepareSync receives the same
        /// options object, with ChunkSize 800, that is then passed to SuppliersImport.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var importOptions = new BaseActorImportOptions
            {
                ChunkSize = 800
            };

            PrepareSync(importOptions);

            var suppliersImport = new SuppliersImport(_modelController, importOptions);
            suppliersImport.Process();
        }
    }
}
