using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Command that submits an appointment request. Every member is required, including contact
/// strings, the requested start and end as DateTimeOffset values, and a TenantToken string.
/// </summary>
public class SubmitAppointmentCommand : ICommand
{
    public required string Description { get; set; }
    public required string Email { get; set; }
    public required string FirstName { get; set; }
    public required string LastName { get; set; }
    public required string Phone { get; set; }
    public required DateTimeOffset RequestedEnd { get; set; }
    public required DateTimeOffset RequestedStart { get; set; }
    public required string TenantToken { get; set; }
}
