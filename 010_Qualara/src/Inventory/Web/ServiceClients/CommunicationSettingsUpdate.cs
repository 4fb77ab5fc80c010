/*
 * Partial-update form of the settings shape in which each member is wrapped in Optional. ReportId
 * wraps plain int while ReportTagId wraps int?, so only the tag can carry null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CommunicationSettingsUpdate
{
    public Qualara.Core.Contract.Api.Optional<string> EmailBody { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> EmailSubject { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> ReportId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> ReportTagId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SmsText { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> TextForReport { get; set; }
}
