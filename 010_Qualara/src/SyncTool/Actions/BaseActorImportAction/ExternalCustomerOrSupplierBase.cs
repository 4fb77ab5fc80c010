/*
 * Holds the incoming fields that customers and suppliers share, on top of what ExternalActor
 * carries. All of them are nullable strings except Consent.
 */
namespace Qualara.SyncTool.Actions.BaseActorImportAction;

/// <summary>
/// Incoming values shared by customers and suppliers: name, address, phones, e-mails, payment term
/// and communication consent.
/// </summary>
public class ExternalCustomerOrSupplierBase : ExternalActor
{
	public string? FirstName { get; set; }
	public string? LastName { get; set; }
	public string? OrganizationName { get; set; }
	public string? CompanyTaxNumber { get; set; }
	public string? Ssn { get; set; }
	public string? Sex { get; set; }
	public string? AddressLine1 { get; set; }
	public string? AddressLine2 { get; set; }
	public string? ZipCode { get; set; }
	public string? City { get; set; }
	public string? Country { get; set; }
	public string? Phone { get; set; }
	public string? MobilePhone { get; set; }
	public string? Fax { get; set; }
	public string? Email { get; set; }
	public string? InvoiceEmail { get; set; }
	public string? WebAddress { get; set; }
	/// <summary>
	/// Kept as free text; nothing in this class parses or checks it.
	/// </summary>
	public string? PaymentTerm { get; set; }
	/// <summary>
	/// A plain bool, not nullable, so it reads false whenever a source does not set it.
	/// </summary>
	public bool Consent { get; set; }
	public string? PreferredCommunication { get; set; }
}
