/*
 * Wraps two accounting API clients for the sync tool: listing an organizational unit's financial
 * accounts, deleting an account and creating one. Deletion goes through the account client. When
 * the server refuses, it logs the reason and, for in-use accounts, each kind of usage. Creation
 * goes through the financial-account client and logs failures. Refusals are reported only by
 * logging, not returned to the caller.
 */
using System.Collections.Generic;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using NLog;

namespace SyncTool.ApiFacades;

public class AccountingFacade
{
    private readonly IAccountApiServiceClient _accountApi;
    private readonly IFinancialAccountApiServiceClient _accountingClient;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public AccountingFacade(IAccountApiServiceClient accountApi,
        IFinancialAccountApiServiceClient accountingClient)
    {
        _accountApi = accountApi;
        _accountingClient = accountingClient;
    }

    public IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, FinancialAccount>> GetFinancialAccounts(int orgUnitId)
    {
        // The unit id goes in as an Optional value; UnwrapValue extracts the keyed list from the
        // response.
        return
            _accountingClient.GetFinancialAccounts(new GetFinancialAccountsRequest
                {
                    OrganizationalUnitId = Qualara.Core.Contract.Api.Optional.New(orgUnitId)
                })
                .UnwrapValue();
    }

    public void DeleteAccount(FinancialAccount saperaAccountToBeDeleted)
    {
        // Holds the log text for each refusal code; Success needs no entry because it returns
        // before the lookup.
        var errors = new Dictionary<MarkAsDeletedResultCode,string>() 
        { 
            {MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted, "already marked as deleted" },
            {MarkAsDeletedResultCode.EntityIsInUse, "account is in use"},
            {MarkAsDeletedResultCode.EntityNotFound, "account does not exists"}
        };

        var response = _accountApi.DeleteAccount(new DeleteAccountCommand
        {
            EntityId = saperaAccountToBeDeleted.Id
        }).UnwrapValue().ResultCode;

        if (response == MarkAsDeletedResultCode.Success)
        { 
            return;
        }
        
        var errorMessage =
            $"Skipping delete of sapeara account {saperaAccountToBeDeleted.Number} {saperaAccountToBeDeleted.DisplayName}: {errors[response]}";
                    
        _logger.Warn(errorMessage);

        // For an in-use account, asks the server where it is used and logs each usage kind by its
        // enum name, indented under the warning above.
        if (response == MarkAsDeletedResultCode.EntityIsInUse)
        {
            var usageKinds = _accountApi.GetAccountUsage(new GetAccountUsageRequest() { Id = saperaAccountToBeDeleted.Id })
                .UnwrapGetResultValue().UsageKinds;

            foreach (var accountUsageKind in usageKinds)
            {
                var accountKindName = AccountUsageKind.GetName(typeof(AccountUsageKind), accountUsageKind);
                _logger.Warn("   " + accountKindName);
            }
        }

    }

    public void CreateFinancialAccount(FinancialAccount newSeperaAccount)
    {
        // Both enabled flags are set true for every created account, whatever the source account
        // holds.
        var createSaperaFinancialAccountCommand = new CreateFinancialAccountCommand
        {
            Number = newSeperaAccount.Number,
            AccountKind = newSeperaAccount.AccountKind,
            Description = newSeperaAccount.Description,
            DisplayName = newSeperaAccount.DisplayName,
            IsEnabled = true,
            IsEnabledForManualEntries = true,
        };

        var response = _accountingClient.CreateFinancialAccount(createSaperaFinancialAccountCommand);

        // A failed create is logged with the error data and not thrown, so the caller carries on
        // with the next account.
        if (response.IsFailed)
        {
            _logger.Error($"Cannot create financial account {newSeperaAccount.Number} {response.Error.Data}");
        }
    }
}
