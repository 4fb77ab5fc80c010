/*
 * Records that carry product data for bulk sync work: web and SEO texts, physical dimensions, and
 * the result of creating a product. ProductWebTexts turns only its non-null fields into update
 * commands, and IsEmpty lets callers skip records with nothing set.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

public sealed record ProductWebTexts(
    string? DisplayName = null,
    string? Description = null,
    string? SeoTitle = null,
    string? SeoDescription = null,
    string? SeoKeywords = null)
{
    /// <summary>
    /// An empty string counts as set here, since only null marks a field as missing.
    /// </summary>
    public bool IsEmpty => DisplayName is null && Description is null
        && SeoTitle is null && SeoDescription is null && SeoKeywords is null;

    /// <summary>
    /// Die Web-Update-Commands je belegte Group — Display-Texte vom Properties-Command,
    /// SEO-Texte vom SEO-Properties-Command. Nur belegte Felder werden gesetzt.
    /// </summary>
    public IEnumerable<IModelUpdateContract<ProductUpdateModel>> Updates()
    {
        // At most two commands result, one per group, and only for groups with a set field; for
        // example, only SeoKeywords set yields a single SEO command with just Keywords assigned.
        if (DisplayName is not null || Description is not null)
        {
            var webUpdate = new ChangeProductWebPropertiesModelUpdate();
            if (DisplayName is not null)
            {
                webUpdate.WebDisplayName = DisplayName.ToOptional();
            }
            if (Description is not null)
            {
                webUpdate.WebDescription = Description.ToOptional();
            }
            // The method is an iterator, so commands are built only when the caller enumerates the
            // result.
            yield return webUpdate;
        }

        if (SeoTitle is not null || SeoDescription is not null || SeoKeywords is not null)
        {
            var seoUpdate = new ChangeProductSeoPropertiesUpdate();
            if (SeoTitle is not null)
            {
                seoUpdate.Title = SeoTitle.ToOptional();
            }
            if (SeoDescription is not null)
            {
                seoUpdate.Description = SeoDescription.ToOptional();
            }
            if (SeoKeywords is not null)
            {
                seoUpdate.Keywords = SeoKeywords.ToOptional();
            }
            yield return seoUpdate;
        }
    }
}

public sealed record ProductDimensions(
    decimal? Height = null,
    decimal? Width = null,
    decimal? Length = null,
    decimal? Weight = null)
{
    /// <summary>
    /// A zero value counts as present, since only null marks a dimension as missing.
    /// </summary>
    public bool IsEmpty => Height is null && Width is null && Length is null && Weight is null;
}

/// <summary>
/// Was ein "Produkt"-CRUD-Element angelegt hat.
/// </summary>
public sealed record CreatedProduct(int Id, string Identifier, decimal? CostPrice, decimal? SalesPrice, decimal? VatRate);
