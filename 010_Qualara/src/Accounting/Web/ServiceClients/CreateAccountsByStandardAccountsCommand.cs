/*
 * Command carrying a required list of AccountCreateSource entries and an Optional metadata record
 * id. Its result is CreateAccountsByStandardAccountsResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountsByStandardAccountsCommand : ICommandWithResult<CreateAccountsByStandardAccountsResult>
    {
        public required IList<AccountCreateSource> CreateSources { get; set; }
        public Optional<int> MetadataRecordId { get; set; }
    }
}
