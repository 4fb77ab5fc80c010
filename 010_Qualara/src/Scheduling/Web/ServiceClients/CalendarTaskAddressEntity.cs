/*
 * Stored address row of a calendar task, with plain string fields, held in the Addresses list of
 * CalendarTaskEntity.
 */
using Qualara.Core.Contract.Api.Addresses;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay("CalendarTaskAddressEntity Id={Id}")]
public class CalendarTaskAddressEntity
{
    public string AdditionalDetails { get; set; }
    public string AddressLine1 { get; set; }
    public string AddressLine2 { get; set; }
    /// <summary>
    /// Holds the AddressType object, whereas AddCalendarTaskAddressModelUpdate supplies only an
    /// AddressTypeId.
    /// </summary>
    public AddressType AddressType { get; set; }

    public string Country { get; set; }
    public int Id { get; set; }
    public string PostalCode { get; set; }
    public string PostalDistrict { get; set; }
    public string Region { get; set; }
}
