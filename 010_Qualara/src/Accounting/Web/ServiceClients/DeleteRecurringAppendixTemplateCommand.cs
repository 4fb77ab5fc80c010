/*
 * Command that deletes one recurring appendix template by id and declares no result.
 */
using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteRecurringAppendixTemplateCommand : ICommand
{
    public required int RecurringAppendixTemplateId { get; set; }
}
