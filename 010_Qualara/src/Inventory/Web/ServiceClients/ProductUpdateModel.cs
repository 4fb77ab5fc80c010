namespace Qualara.Inventory.Web.ServiceClients;

public class ProductUpdateModel
{
    /// <summary>
    /// During product creation, an organization unit may be needed to create the product and determine its
    /// private or active OU. This property allows setting this OU explicitly.
    /// </summary>
    public int? OrganizationalUnitId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether an OU-private product should be created for the stock OU for which
    /// product properties were updated.
    /// </summary>
    /// <remarks>
    /// This can be useful if the properties of a private product are changed but it only exists in the active OU
    /// (methods which update product properties work only on private products). If this property is true, a private product
    /// will be created with the updated properties and a private price record will be created.
    /// </remarks>
    public bool CreatePrivateForCurrentStockOu { get; set; }

    /// <summary>
    /// Forces a search index update even when no other change would require one.
    /// </summary>
    public bool ExplicitRequireSearchUpdate { get; set; }

    /// <summary>
    /// Gets a value indicating whether the service should attempt to auto-update sales prices based on composed products.
    /// </summary>
    public bool InitialShouldAutoUpdateSalesPriceByComposedItems { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the product is new. If this property is true, the product does not
    /// really exist.
    /// </summary>
    public bool IsNew { get; set; }

    /// <summary>
    /// Records that a search update request was already made, so it is not made twice.
    /// </summary>
    public bool IsSearchUpdateRequisitionCreated { get; set; }

    /// <summary>
    /// Gets or sets the loaded product properties.
    /// </summary>
    public ProductProperties? LoadedProductProperties { get; set; }

    public Product Product { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the product which is being updated.
    /// </summary>
    /// <remarks>
    /// Required if <see cref="IsNew"/> is false and when <see cref="UpdateProductOverridablePropertiesModel"/> is specified
    /// or when <see cref="SalesPriceChangeSet"/> is specified and <see cref="SalesPriceChangeSet.DefiningOrganizationUnitId"/>
    /// is the active OU.
    /// </remarks>
    public int ProductId { get; set; }

    public List<RelatedProduct> RelatedProducts { get; set; } = new();

    /// <summary>
    /// Marks that a sales price was changed during this update.
    /// </summary>
    public bool SalesPriceChanged { get; set; }

    /// <summary>
    /// Gets a value describing sales price changes. This property may be null if there is no
    /// sales price to be updated or added.
    /// </summary>
    public SalesPriceChangeSet? SalesPriceChangeSet { get; set; }

    /// <summary>
    /// Overridable properties to write; ProductId must be set when this is given and the product is
    /// not new.
    /// </summary>
    public UpdateProductOverridablePropertiesModel? UpdateProductOverridablePropertiesModel { get; set; }
}
