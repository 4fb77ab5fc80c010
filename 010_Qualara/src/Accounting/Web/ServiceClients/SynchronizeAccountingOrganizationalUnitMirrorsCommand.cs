/*
 * Command with no members; sending an instance of this type is the whole request.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SynchronizeAccountingOrganizationalUnitMirrorsCommand: ICommand
{
}
