/*
 * Imports VAT types from an OLE DB query into the accounting service for the current
 * organizational unit. Init loads the unit's financial accounts and VAT types once. Source rows
 * are keyed by code with slashes removed and matched to destination VAT types by that code. They
 * are then compared field by field and created or updated through the VAT type service client,
 * with account numbers resolved against the cached accounts. When DeleteOthers is set,
 * CompleteSync deletes VAT types from the Init snapshot whose codes were not processed.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Data;
using System.Globalization;

namespace Qualara.SyncTool.Actions.VatTypesImportAction
{
    public class VatTypesImport : BaseEntityImportV2<ExternalVatType, VatType, BaseModificationInfo, VatTypesImportOptions>
    {
        private readonly IFinancialAccountApiServiceClient _financialAccountServiceClient;
        private readonly IVatTypeApiServiceClient _vatTypeServiceClient;

        /// <summary>
        /// Financial accounts of the organizational unit, loaded once in Init; PersistNew and
        /// PersistUpdated resolve account numbers only against this list, so accounts added after
        /// Init are not found.
        /// </summary>
        private IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, FinancialAccount>>? _accounts;
        /// <summary>
        /// Snapshot of the unit's VAT types taken in Init; only CompleteSync reads it, to choose
        /// which types to delete.
        /// </summary>
        private IList<VatType>? _vatTypes;

        public VatTypesImport(ModelController modelController, VatTypesImportOptions importOptions)
            : base(modelController, importOptions)
        {
            _vatTypeServiceClient = AppContainer.Resolve<IVatTypeApiServiceClient>();
            _financialAccountServiceClient = AppContainer.Resolve<IFinancialAccountApiServiceClient>();
        }

        /// <summary>
        /// Both lists must be loaded here before any persisting or CompleteSync runs, since those
        /// methods use them without a null check.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _accounts = _financialAccountServiceClient.GetFinancialAccounts(new GetFinancialAccountsRequest()
            {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId)
            }).UnwrapValue();
            _vatTypes = _vatTypeServiceClient.GetAllVatTypes(new GetAllVatTypesRequest()
            {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId)
            }).UnwrapValue();
        }

        protected override Dictionary<string, ExternalVatType> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            // Assigned first to satisfy the out contract; the Process call below sets it through
            // its own out parameter.
            moreRows = false;

            var source = _oleDbDataRetriever
                .Process((IDataRecord reader, ExternalVatType externalVatType) =>
                {
                    // Slashes are stripped, so a code like "B/21" becomes "B21", and a missing
                    // code becomes an empty string rather than null;
                    // VatTypesImportAction.GetUiIdentifierFormatted strips slashes the same way.
                    externalVatType.Code = reader.GetStringOrDefault("Code", "").Replace("/", "");
                    externalVatType.AccountNumber = reader.GetIntOrNull("AccountNumber");
                    externalVatType.Rate = reader.GetDecimalOrNull("Rate");
                    externalVatType.DisplayName = reader.GetStringOrNull("DisplayName");
                    externalVatType.UsedVatAccountNumber = reader.GetIntOrNull("UsedVatAccountNumber");
                    externalVatType.UsedRate = reader.GetDecimalOrNull("UsedVatRate");
                    return true;
                }, out moreRows).ToList()
                ;
            // Duplicates must be removed first, because ToDictionary throws ArgumentException on a
            // repeated code.
            source = RemoveDuplicates(source, allIdentifiersInSource);

            return source
                .ToDictionary(
                    GetSourceIdentifier,
                    sl => sl
                );
        }

        /// <summary>
        /// Fetches all VAT types of the unit again instead of reusing the Init snapshot, then keeps
        /// those whose code is in identifiersToFetch, so types created earlier in the run can be
        /// matched.
        /// </summary>
        protected override IList<VatType> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            return _vatTypeServiceClient.GetAllVatTypes(new GetAllVatTypesRequest()
            {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId)
            }).UnwrapValue()
                .Where(vt => identifiersToFetch.Contains(vt.Code.ToString()))
                .ToList()
                ;
        }

        protected override string GetDestinationIdentifier(VatType dest)
        {
            return dest.Code.ToString();
        }

        protected override string GetSourceIdentifier(ExternalVatType src)
        {
            return src.Code;
        }

        /// <summary>
        /// PersistUpdated checks these names with IsFieldModified: four come from nameof there and
        /// "UsedVatRate" is a literal, so renaming a property or string breaks the match. Account
        /// fields compare the source numbers with the numbers of the destination's linked accounts,
        /// which are null when no account is linked.
        /// </summary>
        protected override void GetModificationInfo(ExternalVatType source, VatType? destination, BaseModificationInfo modificationModel)
        {
            modificationModel.AddModificationInfo("Code",
                source.Code, destination?.Code);

            modificationModel.AddModificationInfo("AccountNumber",
                source.AccountNumber, destination?.Account?.Number);

            modificationModel.AddModificationInfo("Rate",
                source.Rate, destination?.Rate);

            modificationModel.AddModificationInfo("DisplayName",
                source.DisplayName, destination?.DisplayName);

            modificationModel.AddModificationInfo("UsedVatAccountNumber",
                source.UsedVatAccountNumber, destination?.UsedVatAccount?.Number);

            modificationModel.AddModificationInfo("UsedVatRate",
                source.UsedRate, destination?.UsedVatRate);
        }

        /// <summary>
        /// Creates one VAT type per source row and reports each outcome under its code; a failed
        /// call records its error in that code's OperationResult and the loop goes on to the next
        /// row.
        /// </summary>
        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalVatType> source)
        {
            var result = new Dictionary<string, OperationResult>();

            foreach (var src in source)
            {
                var modelUpdates = new List<IModelUpdateContract<VatType>>();

                // SingleOrDefault throws if two cached accounts share the number. When no account
                // matches, the type is created without those details and no warning is given. A
                // missing rate becomes 0, e.g. a matched account with Rate null sends Rate 0.
                var account = _accounts.SingleOrDefault(acc => acc.GetValueOrDefault().Number == src.AccountNumber);
                if (account != null)
                {
                    modelUpdates.Add(new SetVatTypeDetailsModelUpdate
                    {
                        AccountId = account.Key,
                        Rate = src.Rate ?? 0
                    });
                }

                var usedVatAccount = _accounts.SingleOrDefault(acc => acc.GetValueOrDefault().Number == src.UsedVatAccountNumber);
                if (usedVatAccount != null)
                {
                    modelUpdates.Add(new SetVatTypeUsedDetailsModelUpdate
                    {
                        AccountId = usedVatAccount.Key,
                        Rate = src.UsedRate ?? 0
                    });
                }

                var resp = _vatTypeServiceClient.CreateVatType(new CreateVatTypeCommand()
                {
                    Code = src.Code.ToString(CultureInfo.InvariantCulture),
                    OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                    DisplayName = src.DisplayName,
                    ModelUpdates = modelUpdates
                });

                var res = new OperationResult();
                if (resp.IsFailed)
                {
                    res.Add(resp.Error);
                }

                result.Add(src.Code.ToString(), res);
            }

            return result;
        }

        /// <summary>
        /// Collects one update from the modified fields, but clearing the used-VAT details is sent
        /// as its own UpdateVatType call before the main one; errors from both calls go into the
        /// returned result.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalVatType source,
            VatType destination)
        {
            var opResult = new OperationResult();

            var modelUpdates = new List<IModelUpdateContract<VatType>>();
            var account = _accounts.SingleOrDefault(acc => acc.GetValueOrDefault().Number == source.AccountNumber);
            var usedVatAccount = _accounts.SingleOrDefault(acc => acc.GetValueOrDefault().Number == source.UsedVatAccountNumber);

            // A change to either used field triggers this block; when the used account number has
            // no match in the cached accounts, the used details are cleared instead of set, so a
            // changed used rate alone also ends with no used details.
            if (modificationModel.IsFieldModified(nameof(source.UsedVatAccountNumber)) ||
                modificationModel.IsFieldModified("UsedVatRate"))
            {
                if (usedVatAccount != null)
                {
                    modelUpdates.Add(new SetVatTypeUsedDetailsModelUpdate
                    {
                        AccountId = usedVatAccount.Key,
                        Rate = source.UsedRate ?? 0
                    });
                }
                else // will set null
                {
                    var removeResult = _vatTypeServiceClient.UpdateVatType(new UpdateVatTypeCommand()
                    {
                        EntityId = destination.Id,
                        ModelUpdates = new List<IModelUpdateContract<VatType>>()
                        {
                            new ClearVatTypeUsedDetailsModelUpdate()
                        }
                    });
                    if (removeResult.IsFailed)
                    {
                        opResult.Add(removeResult.Error);
                    }
                }
            }

            // Account details are set only when the account is found; a changed Rate with an
            // unmatched account is dropped silently, while a changed AccountNumber produces the
            // warning below.
            if (account != null)
            {
                if (modificationModel.IsFieldModified(nameof(source.AccountNumber)) ||
                    modificationModel.IsFieldModified(nameof(source.Rate)))
                {
                    modelUpdates.Add(new SetVatTypeDetailsModelUpdate
                    {
                        AccountId = account.Key,
                        Rate = source.Rate ?? 0
                    });
                }
            }

            if (modificationModel.IsFieldModified(nameof(source.AccountNumber)) && account == null)
            {
                opResult.Warnings.Add($"Cannot add account. Account {source.AccountNumber} not found!");
            }

            if (modificationModel.IsFieldModified(nameof(source.DisplayName)))
            {
                modelUpdates.Add(new ChangeVatTypePropertiesModelUpdate
                {
                    DisplayName = Optional.New(source.DisplayName)
                });
            }

            // Sent even when modelUpdates is empty, for example when the only change was clearing
            // the used details above.
            var resp = _vatTypeServiceClient.UpdateVatType(new UpdateVatTypeCommand()
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            });

            if (resp.IsFailed)
            {
                opResult.Add(resp.Error);
            }

            return opResult;
        }

        /// <summary>
        /// Deleting runs through CompleteSync instead; this override throws NotSupportedException
        /// if called.
        /// </summary>
        protected override OperationResult Delete(VatType newEntity)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// With DeleteOthers off only the base completion runs. Otherwise each VAT type in the Init
        /// snapshot whose code is not in _processedIdentifiers is deleted. Failures and in-use
        /// types are reported through Error and the loop goes on, and the base completion runs
        /// afterwards.
        /// </summary>
        protected override OperationResult CompleteSync()
        {
            if (!_importOptions.DeleteOthers)
                return base.CompleteSync();

            var vatTypesToDelete = _vatTypes.Where(vt => !_processedIdentifiers.Contains(vt.Code.ToString())).ToList();

            foreach (var vt in vatTypesToDelete)
            {
                var deleteResp = _vatTypeServiceClient.DeleteVatType(new DeleteVatTypeCommand()
                {
                    VatTypeId = vt.Id
                });
                if (deleteResp.IsFailed)
                {
                    Error(deleteResp.Error.Message);
                }
                else if (deleteResp.UnwrapValue().Code == Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.EntityInUse)
                {
                    Error("Vattype is in use " + vt.Code + " " + vt.DisplayName);
                }
                else
                {
                    Trace("Vattype is deleted " + vt.Code + " " + vt.DisplayName);
                }
            }

            return base.CompleteSync();
        }

    }
}
