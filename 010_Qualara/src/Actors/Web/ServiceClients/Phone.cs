/*
 * Phone number stored as strings, with its country and country code, and identified by Id.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("Phone Id={Id}")]
public class Phone
{
    #region Properties

    public string Country { get; set; }

    public string CountryCode { get; set; }

    public int Id { get; set; }

    public string Number { get; set; }

    #endregion
}
