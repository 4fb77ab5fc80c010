/*
 * Holds one product instance as read from the external source. Every scalar field is nullable
 * except WorkflowCommunicationInitiationDate, so a missing value can be told apart from a default
 * one. Address, ownership, pricing, dates and workflow data sit side by side with the attribute
 * values.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.ProductInstancesImportAction;

public class ExternalProductInstance
{
    public string? BarCode;
    /// <summary>
    /// Starts as an empty dictionary, so values can be added without a null check. Because it is
    /// keyed by ProductAttribute, each attribute holds at most one string value.
    /// </summary>
    public Dictionary<ProductAttribute, string> AttributeValues = new Dictionary<ProductAttribute, string>();
    public string? CurrentOwnerIdentifier;
    public string? DisplayName;
    public string? Identifier;
    public string? ProductIdentifier;
    public decimal? PurchasePrice;
    public string? RegistrationNo;
    public decimal? SalesPrice;
    public decimal? DiscountPrice;
    public string? SerialNumber;
    public DateTime? SoldAt;
    public bool? IsUsed;
    public bool? IsSecondHand;
    public string? State;
    public string? WorkflowCommunicationType;
    public DateTimeOffset WorkflowCommunicationInitiationDate;
    public DateTime? LastServicedAt;
    public DateTime? StockDate;
    public string? ExternalNumber;
    public DateTime? ConstructionDate;
    public string? ServiceOrganizationalUnit;
    public string? UsedByIdentifier;
    public string? AddressLine1;
    public string? AddressLine2;
    public string? Country;
    public string? PostalCode;
    public string? PostalDistrict;
}
