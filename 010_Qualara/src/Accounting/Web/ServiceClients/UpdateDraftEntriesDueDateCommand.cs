/*
 * Command changing due dates of draft entries under one appendix number from OldDueDate to
 * NewDueDate; all three values are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System;

namespace Qualara.Accounting.Web.ServiceClients; 

public class UpdateDraftEntriesDueDateCommand : ICommand {
  public required int AppendixNo { get; set; }

  public required DateTimeOffset NewDueDate { get; set; }

  public required DateTimeOffset OldDueDate { get; set; }

}
