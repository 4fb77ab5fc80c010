/*
 * Synchronizes the text accounts of one organizational unit with external accounts, matched by
 * account number as a string, under the base import's load, compare and persist calls. New
 * accounts are created as heading accounts. When a create fails on the unique number index, the
 * existing account with that number is looked up. If it is live and of another kind it is moved to
 * the expected kind, and then it is updated in place through the same comparison and update path
 * used for ordinary changes. Only the display name and description are compared and written.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Actions.ChartOfAccountsImportAction;

public class TextAccountsImport(
    ModelController modelAndControllers,
    AccountsImportOptions importOptions
) : BaseAccountsImport<TextAccount, AccountsImportOptions>(modelAndControllers, importOptions)
{
    /// <summary>
    /// Holds every text account of the unit after the first GetDestinationList call and is not
    /// reloaded afterwards.
    /// </summary>
    private List<TextAccount> _textAccounts;
    
    protected override IList<TextAccount> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        if (_textAccounts == null)
        {
            _textAccounts = _financialAccountApi.GetTextAccounts(
                    new GetTextAccountsRequest { OrganizationalUnitId = Optional.New(OrganizationalUnitId) }
                )
                .UnwrapValues()
                .ToList();
        }

        return _textAccounts
            .Where(ta => identifiersToFetch.Contains(ta.Number.ToString()))
            .ToList();
    }

    protected override string GetDestinationIdentifier(TextAccount dest)
    {
        // Both keys are number strings, so a source and a destination pair up only when their
        // numbers format alike.
        return dest.Number.ToString();
    }

    protected override string GetSourceIdentifier(ExternalAccount src)
    {
        return src.AccountNumber.ToString();
    }

    protected override void GetModificationInfo(
        ExternalAccount source,
        TextAccount destination,
        FinancialAccountModificationInfo modificationInfo
    )
    {
        // The keys "DisplayName" and "Description" must match the nameof checks in PersistUpdated,
        // or a recorded change is never sent.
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
    }

    protected override Dictionary<string, OperationResult> PersistNew(
        IList<ExternalAccount> source
    )
    {
        var resultByIdentifier = new Dictionary<string, OperationResult>();

        foreach (var externalAccount in source)
        {
            var operationResult = new OperationResult();
            // The result is stored before the create call, so errors added to operationResult
            // later in the loop show up under this key.
            resultByIdentifier.Add(externalAccount.AccountNumber.ToString(), operationResult);

            var createResponse = _financialAccountApi.CreateTextAccount(
                new CreateTextAccountCommand
                {
                    OrganizationalUnitId = Optional.New(OrganizationalUnitId),
                    Number = externalAccount.AccountNumber,
                    DisplayName = externalAccount.DisplayName,
                    Description = externalAccount.Description,
                    AccountKind = AccountKind.Heading,
                    ModelUpdates = [],
                }
            );
            if (createResponse is { IsFailed: true })
            {
                // The pattern finds the index name in the error text and captures in group 1 the
                // leading value inside the following parentheses. With a tail such as (1200, 5,
                // null), group 1 is 1200, which is read as the clashing account number.
                const string perhaps_kill_this_function_when_check_constraint_error = 
                    "ux_number_metadata_record_id_deleted_at_utc.*\\((.*),.*,.*\\)";
                if (
                    Regex.Match(
                            createResponse.ErrorOrValue.Error.ToString(),
                            perhaps_kill_this_function_when_check_constraint_error
                        ) is ({ Success: true } match)
                )
                {
                    // Loads all accounts of the unit through the general account API, once for
                    // each create that clashes.
                    var allAccounts = _accountApi
                        .GetAllAccounts(
                            new GetAllAccountsRequest
                            {
                                OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
                            }
                        )
                        .UnwrapValue();
                    var numberString = match.Groups[1].Value;
                    // The kind the account should have is derived from the source's own kind, not
                    // from the Heading kind used on create.
                    var expectedKind = GetAccountKind(externalAccount.AccountKind);
                    // If the captured text does not parse, or the pattern did not match, control
                    // falls through to the check after this branch and the create error is
                    // recorded.
                    if (int.TryParse(numberString, out int accountNumber))
                    {
                        // SingleOrDefault throws if more than one account carries this number.
                        var accountFromServer = allAccounts.SingleOrDefault(acc => acc.Number == accountNumber);
                        // Every continue inside this branch moves on to the next source account
                        // in the batch.
                        if (accountFromServer == null)
                        {
                            operationResult.Add(createResponse.ErrorOrValue.Error);
                            continue;
                        }

                        var id = accountFromServer.Id;

                        // Conversion happens only for a live account of another kind. A deleted
                        // account keeps its id and is fetched as a text account directly.
                        if (
                            accountFromServer.AccountKind != expectedKind
                            && !accountFromServer.IsDeleted
                        )
                        {
                            var convertToAccountKindResult = _accountApi.MoveToAccountKind(
                                new MoveToAccountKindCommand
                                {
                                    AccountId = accountFromServer.Id,
                                    AccountKind = expectedKind,
                                }
                            );

                            var valueOrDefault = convertToAccountKindResult.UnwrapValue();
                            // If the call failed or the result code is anything but Success, the
                            // account's usage kinds are joined with commas into the error details.
                            // The error is recorded as ConcurrencyConflict and the source account
                            // is skipped.
                            if (
                                convertToAccountKindResult.IsFailed
                                || valueOrDefault.ResultCode
                                    != MoveToAccountKindCode.Success
                            )
                            {
                                var result = _accountApi
                                    .GetAccountUsage(
                                        new GetAccountUsageRequest{Id = accountFromServer.Id}
                                    )
                                    .UnwrapGetResultValue();
                                var usedIn = string.Join(
                                    ",",
                                    result.UsageKinds.Select(uk => uk.ToString())
                                );
                                operationResult.Add(
                                    new Error(
                                        ErrorCode.ConcurrencyConflict,
                                        $"Cannot change account type. Account in use",
                                        usedIn
                                    )
                                );

                                continue;
                            }

                            // The id from the conversion result replaces the old one, because the
                            // text account is fetched by this id next.
                            id = convertToAccountKindResult.UnwrapValue().Id;
                        }

                        // Requests exactly this id, so at most one text account comes back.
                        var textAccountFromServer = _financialAccountApi
                            .GetTextAccounts(
                                new GetTextAccountsRequest { Ids = Optional.ToOptionalIList([id]) }
                            )
                            .UnwrapValues()
                            .SingleOrDefault()!;

                        // Uses the modification info the base import keeps per source identifier,
                        // so an entry must exist for this account number.
                        var modificationInfo = _currentModificationInfos[
                            GetSourceIdentifier(externalAccount)
                        ];
                        // Fills that info by comparing the source with the server's text account,
                        // so PersistUpdated sends only a differing name or description.
                        GetModificationInfo(
                            externalAccount,
                            textAccountFromServer,
                            modificationInfo
                        );

                        var updateResult = PersistUpdated(
                            modificationInfo,
                            externalAccount,
                            textAccountFromServer
                        );
                        // A successful update leaves the empty result stored at the start of the
                        // loop, and a failure replaces it.
                        if (!updateResult.IsSuccess)
                            resultByIdentifier[externalAccount.AccountNumber.ToString()] = updateResult;

                        continue;
                    }
                }
            }

            // Reached when the create succeeded, or when it failed without a parsable constraint
            // match.
            if (createResponse.IsFailed)
            {
                operationResult.Add(createResponse.ErrorOrValue.Error);
            }
        }

        return resultByIdentifier;
    }

    protected override OperationResult PersistUpdated(
        FinancialAccountModificationInfo modificationInfo,
        ExternalAccount source,
        TextAccount destination
    )
    {
        var operationResult = new OperationResult();

        List<IModelUpdateContract<TextAccount>> modelUpdates =
        [
            new ChangeTextAccountModelUpdate
            {
                // Each field is set only when recorded as modified and is null otherwise. With
                // both fields unchanged, the command still goes out carrying an empty change.
                DisplayName = modificationInfo.IsFieldModified(nameof(source.DisplayName))
                    ? Optional.New(source.DisplayName)
                    : null,
                Description = modificationInfo.IsFieldModified(nameof(source.Description))
                    ? Optional.New(source.Description)
                    : null
            }
        ];

        var updateResponse = _financialAccountApi.UpdateTextAccount(
            new UpdateTextAccountCommand { EntityId = destination.Id, ModelUpdates = modelUpdates }
        );

        if (updateResponse.IsFailed)
        {
            operationResult.Add(updateResponse.ErrorOrValue.Error);
        }

        return operationResult;
    }

    protected override OperationResult Delete(TextAccount textAccount)
    {
        var operationResult = new OperationResult();

        var deletionResult = _accountApi.DeleteAccount(
            new DeleteAccountCommand { EntityId = textAccount.Id }
        );

        if (deletionResult.IsFailed)
        {
            operationResult.Add(deletionResult.ErrorOrValue.Error);
        }
        else
        {
            // A successful delete is passed to CheckDeleteResult with the account's number and id.
            // Only a failed call is recorded in the result.
            CheckDeleteResult(textAccount.Number, textAccount.Id, deletionResult);
        }

        return operationResult;
    }

    protected override string GetAccountWhere(AccountsImportOptions importOptions)
    {
        // Returns the text kind from the options to the base import.
        return importOptions.TextAccountKind;
    }
}
