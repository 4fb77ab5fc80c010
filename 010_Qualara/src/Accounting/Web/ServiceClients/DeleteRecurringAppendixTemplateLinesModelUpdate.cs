/*
 * Model update contract for a RecurringAppendixTemplate that carries the ids of the template lines
 * to delete as a read-only list.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteRecurringAppendixTemplateLinesModelUpdate : IModelUpdateContract<RecurringAppendixTemplate>
{
    public required IReadOnlyList<int> LineIds { get; set; }
}
