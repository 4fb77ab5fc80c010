/*
 * Synchronizes the interval sum accounts of one organizational unit with external accounts,
 * matching both sides by account number as a string. The base import calls the overrides here to
 * load destinations, compare fields, and then create, update or delete accounts. Existing interval
 * accounts are fetched once and cached. The unit's financial accounts are loaded at Init so a
 * missing upper bound can be filled in. Creates and updates both build their model update through
 * GetModelUpdates, so both send bounds worked out the same way.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction;

public class IntervalAccountsImport(
    ModelController modelController,
    AccountsImportOptions importOptions
) : BaseAccountsImport<SumIntervalAccount, AccountsImportOptions>(modelController, importOptions)
{
    /// <summary>
    /// Loaded by Init and read only by GetModelUpdates, to pick a fallback upper bound.
    /// </summary>
    private IEnumerable<FinancialAccount> _financialAccounts;
    
    /// <summary>
    /// Holds every interval account of the unit after the first GetDestinationList call. It is
    /// never refreshed, so accounts created later in the run are not in it.
    /// </summary>
    private List<SumIntervalAccount> _sumIntervalAccounts;
    
    protected override void Init()
    {
        base.Init();
        // The request reads OrganizationalUnitId after base.Init has run, and the result is kept
        // for the whole import.
        _financialAccounts = _financialAccountApi
            .GetFinancialAccounts(new GetFinancialAccountsRequest{OrganizationalUnitId = Optional.New(OrganizationalUnitId)})
            .UnwrapValues();
    }

    protected override string GetAccountWhere(AccountsImportOptions importOptions)
    {
        // Hands the interval type from the options to the base import.
        return importOptions.IntervalAccountType;
    }

    protected override IList<SumIntervalAccount> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        if(_sumIntervalAccounts == null)
        {
            _sumIntervalAccounts = _financialAccountApi
                .GetSumIntervalAccounts(new GetSumIntervalAccountsRequest{OrganizationalUnitId = Optional.New(OrganizationalUnitId)})
                .UnwrapValues()
                .ToList();
        }
        
        // Filters the cached list by number string, so a requested identifier with no matching
        // account simply yields nothing.
        return _sumIntervalAccounts.Where(sia => identifiersToFetch.Contains(sia.Number.ToString()))
            .ToList();
    }

    protected override string GetDestinationIdentifier(SumIntervalAccount dest)
    {
        // Destination and source keys both come from ToString on the number, so a pair only
        // matches when both numbers format the same way.
        return dest.Number.ToString();
    }

    protected override string GetSourceIdentifier(ExternalAccount src)
    {
        return src.AccountNumber.ToString();
    }

    protected override void GetModificationInfo(
        ExternalAccount source,
        SumIntervalAccount destination,
        FinancialAccountModificationInfo modificationInfo
    )
    {
        modificationInfo.AddModificationInfo(
            "DisplayName",
            source.DisplayName,
            destination.DisplayName
        );
        modificationInfo.AddModificationInfo(
            "Description",
            source.Description,
            destination.Description
        );
        // The source bounds are cast to decimal? to match the destination values in the overload
        // that takes the 0.1m argument. GetModelUpdates checks only the DisplayName key of these
        // records.
        modificationInfo.AddModificationInfo(
            "FromAccountNumber",
            (decimal?)source.FromAccountNumber,
            destination.AccountFromNumber,
            0.1m
        );
        modificationInfo.AddModificationInfo(
            "ToAccountNumber",
            (decimal?)source.ToAccountNumber,
            destination.AccountToNumber,
            0.1m
        );
    }

    protected override Dictionary<string, OperationResult> PersistNew(
        IList<ExternalAccount> source
    )
    {
        var resultByIdentifier = new Dictionary<string, OperationResult>();

        foreach (var externalAccount in source)
        {
            var operationResult = new OperationResult();
            // Called without modification info, so the bounds come from the source, and a missing
            // upper bound is derived just as it is for updates.
            var modelUpdates = GetModelUpdates(externalAccount);
            
            var createResponse = _financialAccountApi.CreateSumIntervalAccount(new CreateSumIntervalAccountCommand
            {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                Number = externalAccount.AccountNumber,
                DisplayName = externalAccount.DisplayName,
                AccountKind = AccountKind.SumInterval,
                ModelUpdates = modelUpdates
                
            });

            // The property pattern treats a null response as not failed, so such an account gets
            // an empty result.
            if (createResponse is { IsFailed: true })
            {
                operationResult.Add(createResponse.ErrorOrValue.Error);
            }
            
            // Keyed by account number. Two source accounts with the same number make
            // Dictionary.Add throw, after the first has already been created.
            resultByIdentifier.Add(externalAccount.AccountNumber.ToString(), operationResult);
        }

        return resultByIdentifier;
    }

    private List<IModelUpdateContract<SumIntervalAccount>> GetModelUpdates(ExternalAccount sumIntervalAccount, FinancialAccountModificationInfo modificationInfo = null)
    {
        // A zero upper bound is replaced by the highest financial account number below this
        // account's own number. With accounts 1000, 1500 and 2000 and an interval account numbered
        // 1800, the bound becomes 1500. If no account is lower, the result is null and 0 is sent.
        // A null bound is not equal to zero, so it passes through and is also sent as 0.
        var actualToAccountNumber = sumIntervalAccount.ToAccountNumber == 0
            ? _financialAccounts.OrderBy(acc => acc.Number).LastOrDefault(acc => acc.Number < sumIntervalAccount.AccountNumber)?.Number
            : sumIntervalAccount.ToAccountNumber;
        
        return new List<IModelUpdateContract<SumIntervalAccount>>
        {
            new ChangeSumIntervalAccountModelUpdate
            {
                AccountFromNumber = Optional.New(sumIntervalAccount.FromAccountNumber.GetValueOrDefault()),
                AccountToNumber = Optional.New(actualToAccountNumber.GetValueOrDefault()),
                // A create names the account in its command; an update sends the name only when it changed.
                DisplayName = modificationInfo?.IsFieldModified(nameof(sumIntervalAccount.DisplayName)) == true ? Optional.New(sumIntervalAccount.DisplayName) : null
            }
        };
    }

    protected override OperationResult PersistUpdated(
        FinancialAccountModificationInfo modificationInfo,
        ExternalAccount source,
        SumIntervalAccount destination)
    {
        var operationResult = new OperationResult();

        // Both bounds are always sent on update, even when only the name or description changed.
        // The display name is sent when it changed.
        var modelUpdates = GetModelUpdates(source, modificationInfo);

        var updateResponse = _financialAccountApi.UpdateSumIntervalAccount(new UpdateSumIntervalAccountCommand
        {
            EntityId = destination.Id,
            ModelUpdates = modelUpdates
        });

        if (updateResponse.IsFailed)
        {
            operationResult.Add(updateResponse.ErrorOrValue.Error);
        }
                
        return operationResult;
    }

    protected override OperationResult Delete(SumIntervalAccount sumIntervalAccount)
    {
        var operationResult = new OperationResult();

        // Deletion goes through the general account API by id, not through the financial account
        // API.
        var deletionResult = _accountApi.DeleteAccount(new DeleteAccountCommand
        {
            EntityId = sumIntervalAccount.Id
        });

        if (deletionResult.IsFailed)
        {
            operationResult.Add(deletionResult.ErrorOrValue.Error);
        }
        else
        {
            // Only a successful deletion is passed to CheckDeleteResult, with the account's number
            // and id. The returned result records only a failure of the delete call itself.
            CheckDeleteResult(sumIntervalAccount.Number, sumIntervalAccount.Id, deletionResult);
        }

        return operationResult;
    }
}
