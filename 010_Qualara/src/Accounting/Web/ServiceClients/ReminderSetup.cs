/*
 * Holds a reminder configuration: an email subject and body, three reminder step setups, created
 * and updated modification info, and a metadata record given both as an object and as an id.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// The debugger shows an instance as ReminderSetup Id= followed by the Id value.
/// </summary>
[DebuggerDisplay("ReminderSetup Id={" + nameof(Id) + "}")]
public class ReminderSetup
{
    public ModificationInfo CreatedInfo { get; set; }
    public string EmailBody { get; set; }
    public string EmailSubject { get; set; }
    public int Id { get; set; }
    public AccountingMetadataRecord MetadataRecord { get; set; }
    public int MetadataRecordId { get; set; }
    public ReminderStepSetup Reminder1 { get; set; }
    public ReminderStepSetup Reminder2 { get; set; }
    public ReminderStepSetup Reminder3 { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
