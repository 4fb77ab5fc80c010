namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Catalogs constants.
/// </summary>
public static class CatalogConstants
{
    /// <summary>
    /// Default country name.
    /// </summary>
    public const string DefaultCountry = "Denmark";
    
    /// <summary>
    /// Maximum country code (<code>CountryCode</code>) length. We may allow values longer than 2 chars, but i.e. Office365 doesn't use the ISO value in this property.
    /// </summary>
    public const int MaxCountryCodeLength = 10;
    
    /// <summary>
    /// Exact length of a country short name, which is fixed rather than a maximum, unlike
    /// MaxCountryCodeLength above. A value of 2 matches two-letter ISO country codes.
    /// MaxCountryCodeLength is 10 because CountryCode may hold longer values that are not ISO
    /// codes, so do not treat the two constants as interchangeable.
    /// </summary>
    public const int CountryShortNameLength = 2;
    
    /// <summary>
    /// Maximum catalog value code (<code>Code</code> in <code>CatalogValue</code>) length.
    /// </summary>
    public const int CatalogValueCodeMaxLength = 50;
    
    /// <summary>
    /// Predefined format for catalog value to string conversion.
    /// </summary>
    /// <remarks>
    /// See <code>CatalogValueFormat.Parse</code>.
    /// </remarks>
    public const string DefaultCatalogValueFormat = "<code> (<value>)";
    
    /// <summary>
    /// Maximum postal code length.
    /// </summary>
    public const int MaxPostalCodeLength = 50;
    
    /// <summary>
    /// Postal districts system name.
    /// </summary>
    public const string PostalDistrictSystemCatalogName = "PostalDistrict";

    /// <summary>
    /// Countries system name.
    /// </summary>
    public const string CountrySystemCatalogName = "Country";
}
