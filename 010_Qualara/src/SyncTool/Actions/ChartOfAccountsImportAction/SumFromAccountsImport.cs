/*
 * Synchronizes the sum-from accounts of one organizational unit with external accounts, matched by
 * account number as a string. The base import drives the overrides: destinations come from a list
 * cached on first use, differences are recorded per field, and new, changed or removed accounts
 * are created, updated or deleted one at a time. Only the display name and the lower bound are
 * written. Creation sends both, while an update sends only the ones recorded as modified.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction;

public class SumFromAccountsImport(
    ModelController modelController,
    AccountsImportOptions importOptions
) : BaseAccountsImport<SumFromAccount, AccountsImportOptions>(modelController, importOptions)
{
    /// <summary>
    /// Holds all sum-from accounts of the unit after the first GetDestinationList call. It is not
    /// reloaded, so accounts created during the run are absent.
    /// </summary>
    private IEnumerable<SumFromAccount> _sumAccounts;
    
    protected override string GetAccountWhere(AccountsImportOptions importOptions)
    {
        return importOptions.SumFromAccountType;
    }

    protected override IList<SumFromAccount> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        if(_sumAccounts == null)
        {
            _sumAccounts = _financialAccountApi
                .GetSumFromAccounts(new GetSumFromAccountsRequest{OrganizationalUnitId = Optional.New(OrganizationalUnitId)})
                .UnwrapValues();
        }
        
        // Accounts whose number string is not among the requested identifiers are dropped, and an
        // empty set gives an empty list.
        return _sumAccounts.Where(sia => identifiersToFetch.Contains(sia.Number.ToString()))
            .ToList();
    }

    protected override string GetDestinationIdentifier(SumFromAccount dest)
    {
        return dest.Number.ToString();
    }

    /// <summary>
    /// Source and destination keys must format the same way for records to pair up.
    /// </summary>
    protected override string GetSourceIdentifier(ExternalAccount src)
    {
        return src.AccountNumber.ToString();
    }

    protected override void GetModificationInfo(
        ExternalAccount source,
        SumFromAccount destination,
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
        // The key string must stay equal to nameof(FromAccountNumber), which GetModelUpdates
        // checks; otherwise a changed lower bound is never sent.
        modificationInfo.AddModificationInfo(
            "FromAccountNumber",
            (decimal?)source.FromAccountNumber,
            destination.AccountFromNumber,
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
            // This temporary object only carries values into the command, and a missing lower
            // bound becomes 0.
            var sumFromAccount = new SumFromAccount
            {
                DisplayName = externalAccount.DisplayName,
                AccountFromNumber = externalAccount.FromAccountNumber ?? 0
            };
            
            // The lower bound is always sent on creation, unlike updates, where it is sent only
            // when recorded as changed.
            List<IModelUpdateContract<SumFromAccount>> modelUpdates =
            [
                new ChangeSumFromAccountModelUpdate
                {
                    AccountFromNumber = Optional.New(sumFromAccount.AccountFromNumber)
                }
            ];
            
            var createResponse = _financialAccountApi.CreateSumFromAccount(new CreateSumFromAccountCommand
            {
                OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                Number = externalAccount.AccountNumber,
                DisplayName = sumFromAccount.DisplayName,
                AccountKind = AccountKind.SumFrom,
                ModelUpdates = modelUpdates
                
            });

            // A null response does not match the pattern and leaves the account's result empty.
            if (createResponse is { IsFailed: true })
            {
                operationResult.Add(createResponse.ErrorOrValue.Error);
            }
            
            // Duplicate account numbers in the source make Dictionary.Add throw after the first of
            // them was created.
            resultByIdentifier.Add(externalAccount.AccountNumber.ToString(), operationResult);
        }

        return resultByIdentifier;
    }

    private List<IModelUpdateContract<SumFromAccount>> GetModelUpdates(FinancialAccountModificationInfo modificationInfo, ExternalAccount sumFromAccount)
    {
        return
        [
            new ChangeSumFromAccountModelUpdate
            {
                // Each field is set only when recorded as modified and is null otherwise. For
                // example, a changed name with an equal lower bound sends just the name. A
                // modified but null source bound is sent as 0.
                AccountFromNumber = modificationInfo.IsFieldModified(nameof(sumFromAccount.FromAccountNumber)) ? Optional.New(sumFromAccount.FromAccountNumber.GetValueOrDefault()) : null,
                DisplayName = modificationInfo.IsFieldModified(nameof(sumFromAccount.DisplayName)) ? Optional.New(sumFromAccount.DisplayName) : null
            }
        ];
    }

    protected override OperationResult PersistUpdated(
        FinancialAccountModificationInfo modificationInfo,
        ExternalAccount source,
        SumFromAccount destination)
    {
        var operationResult = new OperationResult();

        var modelUpdates = GetModelUpdates(modificationInfo, source);

        var updateResponse = _financialAccountApi.UpdateSumFromAccount(new UpdateSumFromAccountCommand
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

    protected override OperationResult Delete(SumFromAccount sumIntervalAccount)
    {
        var operationResult = new OperationResult();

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
            // On success the response goes to CheckDeleteResult. The returned result records only
            // a failed delete call.
            CheckDeleteResult(sumIntervalAccount.Number, sumIntervalAccount.Id, deletionResult);
        }

        return operationResult;
    }
}
