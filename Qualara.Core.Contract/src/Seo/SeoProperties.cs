/*
 * Holds a page's SEO texts and compares instances by their content instead of by reference.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Seo;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public class SeoProperties
{
    public string Keywords { get; set; }
    public string Description { get; set; }
    public string Title { get; set; }

    public override bool Equals(object obj) => obj is SeoProperties other && Equals(other);

    public bool Equals(SeoProperties other) => GetState().Equals(other.GetState());

    public override int GetHashCode() => GetState().GetHashCode();

    /// <summary>
    /// The tuple of all three strings gives field-by-field equality and a combined hash, so two
    /// instances whose fields are all null are equal.
    /// </summary>
    private ValueType GetState() => (Keywords, Description, Title);
}
