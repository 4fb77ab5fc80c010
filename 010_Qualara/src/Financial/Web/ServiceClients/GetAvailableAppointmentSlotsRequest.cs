using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Represents an <see cref="IRequest"/> for getting available <see cref="Slot"/> objects for a <see cref="AppointmentWidgetInfo"/>.
	/// </summary>
	public class GetAvailableAppointmentSlotsRequest : IRequest
	{
		/// <summary>
		/// Both period bounds are non-nullable, unlike the nullable ranges used elsewhere.
		/// </summary>
		public required Range<DateTimeOffset> Period { get; set; }

		public required string TenantToken { get; set; }
	}
}
