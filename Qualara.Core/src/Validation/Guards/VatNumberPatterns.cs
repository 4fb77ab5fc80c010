namespace Qualara.Core.Validation.Guards
{
  /// <summary>
  /// Patterns carry no ^ or $ anchors of their own. Patterns with top-level '|' alternatives need
  /// grouping before anchoring, or an anchor binds to only one branch.
  /// </summary>
  public class VatNumberPatterns
  {
    //https://ec.europa.eu/taxation_customs/vies/faq.html?locale=en
    //https://ec.europa.eu/taxation_customs/tin/specRegExp.html?e=0&amp;locale=en
    //http://ec.europa.eu/taxation_customs/vies/technicalInformation.html
    //  https://en.wikipedia.org/wiki/VAT_identification_number#Formats

    // optional country code prefix is a pair of ISO-3166 code and VAT number which mightn't follow the ISO code
    public const string Australia = @"\d{11}|\d{2}\s\d{3}\s\d{3}\s\d{3}|\d{2}-\d{3}-\d{3}-\d{3}"; // eg 31895392845 or 31 895 392 845 or 31-895-392-845
    public const string Austria = @"ATU\d{8}";
    public const string Belgium = @"BE[0-1]\d{9}";
    public const string Bulgaria = @"BG\d{9,10}";
    public const string Canada = @"\d{9}[A-Z]{2}\d{4}"; // eg 886616576RC0001
    public const string Chile = @"\d{8}[0-9K]"; // eg 76904810K
    public const string Croatia = @"HR\d{11}";
    public const string Cyprus = @"CY\d{8}[A-Z]";
    public const string CzechRepublic = @"CZ\d{8,10}";
    public const string Denmark = @"(DK)?\d{8}"; // Denmark might be prefix-less
    public const string Egypt = @"\d{3}-\d{3}-\d{3}"; // eg 268-016-885
    public const string Estonia = @"EE\d{9}";
    public const string Faroese = @"FO\d{6}";
    public const string Finland = @"FI\d{8}";
    public const string France = @"FR[0-9A-Z]{2}\d{9}";
    public const string Germany = @"DE\d{9}";
    public const string Greece = @"EL\d{9}"; // Greece has a specific pseudo ISO code "EL"
    public const string Hungary = @"HU\d{8}";
    public const string India = @"[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][0-9][A-Z][0-9A-Z]"; // eg 22AAAAA0000A1Z5
    /// <summary>
    /// An unescaped '.' here matches any character, not only a dot.
    /// </summary>
    public const string Indonesia = @"\d{2}.\d{3}.\d{3}.\d{1}-\d{3}.\d{3}";
    public const string Ireland = @"IE(\d{7}[A-Z]{1,2}|\d[A-Z]\d{5}[A-Z]|\d{8})";
    public const string Italy = @"IT\d{11}";
    public const string Japan = @"\d{12}|\d{13}"; // the first digit (zero) mightn't be displayed
    public const string Kazakhstan = @"\d{12}"; // eg 090140008932
    public const string Kenya = @"P\d{9}[A-Z]"; // eg P000111111G
    public const string Latvia = @"LV\d{11}";
    public const string Lithuania = @"LT(?:\d{9}|\d{12})";
    public const string Luxembourg = @"LU\d{8}";
    public const string Malaysia = @"[A-Z](-\d{11}|\d{11})"; // A-12345678912 or A12345678912
    public const string Malta = @"MT\d{8}";
    public const string Mexico = @"[A-Z&Ñ]{3,4}\d{6}[0-9A-Z]{3}"; // XAXX +6 digit +2 alphadigit HGM7001273U9
    public const string Moldova = @"MD\d{9}";
    public const string Netherlands = @"NL\d{9}B\d{2}";
    /// <summary>
    /// MVA is a required suffix; the group only captures it.
    /// </summary>
    public const string Norway = @"NO\d{9}(MVA)";
    public const string Peru = @"\d{11}"; // eg 20536230065
    public const string Philippines = @"PH"; // optional, tins are undefined
    public const string Poland = @"PL\d{10}";
    public const string Portugal = @"PT\d{9}";
    public const string Romania = @"RO\d{2,10}";
    public const string SaudiArabia = @"\d{15}"; // eg 300213166600003
    public const string Singapore = @"[0-9]{8}[A-Z]|M\d{7}[A-Z]|[A-Z]{1,2}\d{7}[A-Z]"; // eg 53269506C or M9151712N or S12340144D
    public const string SlovakRepublic = @"SK\d{10}";
    public const string Slovenia = @"SI\d{8}";
    public const string SouthAfrica = @"4\d{9}";
    public const string SouthKorea = @"\d{3}-\d{2}-\d{5}"; // eg 123-45-67890
    public const string Spain = @"(ES)?[A-Z]\d{7}(?:[0-9]|[A-Z])"; // Spain is optional for Spanish VAT numbers, but obligatory for all other EU VAT numbers
    public const string Sweden = @"SE\d{10}|SE\d{12}";
    /// <summary>
    /// The hyphen is optional. The separators are unescaped '.' and so match any character.
    /// </summary>
    public const string Switzerland = @"CHE-?\d{3}.\d{3}.\d{3}(?:TVA|MWST|IVA)"; // eg CHE-123.111.000MWST or CHE-123.111.000IVA
    public const string Taiwan = @"\d{8}";
    public const string Thailand = @"\d{13}"; // had a different format from 1 January 2019
    public const string Turkey = @"\d{10}|\d{11}";
    public const string Ukraine = @"\d{10}|\d{12}"; // eg 2103622436
    public const string UnitedArabEmirates = @"\d{15}"; // https://gov.ae/en/information-and-services/taxes/calculating-tax/calculate-your-vat
    public const string UnitedKingdom = @"(GB)?(?:\d{9}(?:\d{3})?|[A-Z]{2}\d{3})"; // prefix is optional
    public const string UnitedStates = @"\d{2}-\d{7}"; // FEIN, 9 digits, 2 dash, 7 digits

    public const string Vietnam = @"\d{10}|\d{10}-\d{3}";

    /// <summary>
    /// Fallback for other countries: any two letters except DK and SE, then 8 to 12 digits. For
    /// example, "XY12345678" matches.
    /// </summary>
    public const string Unknown = @"((?!DK)(?!SE)[A-Z]{2})\d{8,12}"; // For any  code might be used, but two first letters must not be "DK" nor "SE" (whose VAT input is differ) 
  }

}
