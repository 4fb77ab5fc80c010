/*
 * Marks a Request as a command by adding ICommand, with no members of its own.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Commands
{
    public abstract class Command : Request, ICommand
    {
    }
}
