/*
 * Organization data for an Owner actor: name and identifiers, legal classification code, VAT
 * registration, and established and dissolved dates. It also holds email and SMS signatures and
 * receipt bottom text. All members are plain settable properties with no checks in this type.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("OrganizationFieldset Id={Id}")]
public class OrganizationFieldset
{
    #region Properties

    /// <summary>
    /// This date and EstablishedDateUtc are nullable DateTimeOffset values, so null means no date
    /// is set.
    /// </summary>
    public DateTimeOffset? DissolvedDateUtc { get; set; }

    public string EmailSignature { get; set; }

    public DateTimeOffset? EstablishedDateUtc { get; set; }

    public string FiIdentifier { get; set; }

    public int Id { get; set; }

    public string LegalClassificationCode { get; set; }

    public string OrganizationalIdentifier { get; set; }

    public string OrganizationalUnitIdentifier { get; set; }

    public string OrganizationName { get; set; }

    public Actor Owner { get; set; }

    public string ReceiptBottomText { get; set; }

    public string SmsSignature { get; set; }

    public string VatTaxRegistrationIdentifier { get; set; }

    #endregion
}
