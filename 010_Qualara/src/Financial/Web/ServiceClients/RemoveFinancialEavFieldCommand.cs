// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that one financial EAV field be removed, named by FieldId.
/// </summary>
public class RemoveFinancialEavFieldCommand : ICommand
{
    public required int FieldId { get; set; }
}
