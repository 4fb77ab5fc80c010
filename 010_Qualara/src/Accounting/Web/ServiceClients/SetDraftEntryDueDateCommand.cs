/*
 * Sets the due date of one draft entry; DueDate must be assigned but may be null.
 */
using System;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetDraftEntryDueDateCommand : ICommand
{
    public required DateTimeOffset? DueDate { get; set; }
    public required int EntryId { get; set; }
}
