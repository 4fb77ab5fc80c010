/*
 * Command without a result that names only the draft to act on, by its id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreateNextAppendixForDraftCommand : ICommand
{
    public required int DraftId { get; set; }
}
