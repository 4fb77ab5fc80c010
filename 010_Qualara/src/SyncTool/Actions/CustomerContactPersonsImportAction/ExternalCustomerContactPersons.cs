using System.Data;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;

/// <summary>
/// A customer as read from the external source, together with every contact row that customer declared.
/// </summary>
public class ExternalCustomerContactPersons
{
	/// <summary>The customer identifier.</summary>
	public string CustomerIdentifier { get; set; } = "";

	/// <summary>The contact rows of this customer.</summary>
	public List<ContactPersonRow> ContactPersons { get; set; } = new();

	/// <summary>
	/// Identifies the source row(s) this customer came from.
	/// </summary>
	public List<string> RowIdentifiers { get; set; } = new();

	/// <summary>
	/// Builds the per-customer grouping from the source rows. Rows of the same customer are merged;
	/// unknown customers and contact identifiers that occur on more than one customer are reported.
	/// Customer identifiers are compared case-insensitively, so "Customer01" and "CUSTOMER01" are one key.
	/// </summary>
	public static ContactPersonsByCustomer Group(IReadOnlyList<ExternalCustomerContactPersons> rows, Func<string, bool> isKnownCustomer)
	{
		// Each unknown customer is reported once, whatever its casing, and keeps the casing of its
		// first occurrence.
		var unknownCustomers = rows
			.Select(it => it.CustomerIdentifier)
			.Distinct(StringComparer.OrdinalIgnoreCase)
			.Where(id => !isKnownCustomer(id))
			.ToList();

		// A contact identifier that repeats across customers cannot tell to which customer it belongs,
		// so such identifiers are surfaced.
		var contactIdentifiersOnSeveralCustomers = rows
			.SelectMany(row => row.ContactPersons.Select(it => (it.Identifier, row.CustomerIdentifier)))
			.Where(it => it.Identifier != null)
			.GroupBy(it => it.Identifier, StringComparer.OrdinalIgnoreCase)
			.Where(grp => grp.Select(pair => pair.CustomerIdentifier).Distinct(StringComparer.OrdinalIgnoreCase).Count() > 1)
			.Select(grp => grp.Key)
			.ToList();

		// Unknown customers are dropped here. Each key takes the casing of the first row in its
		// group, and contact rows are concatenated without removing duplicates.
		var byCustomer = rows
			.Where(it => isKnownCustomer(it.CustomerIdentifier))
			.GroupBy(it => it.CustomerIdentifier, StringComparer.OrdinalIgnoreCase)
			.ToDictionary(grp => grp.Key, grp => new ExternalCustomerContactPersons
			{
				CustomerIdentifier = grp.Key,
				ContactPersons = grp.SelectMany(it => it.ContactPersons).ToList(),
				RowIdentifiers = grp.SelectMany(it => it.RowIdentifiers).ToList(),
			}, StringComparer.OrdinalIgnoreCase);

		// Known, unknown and conflicting entries are returned together, so the caller decides what
		// to skip or report.
		return new ContactPersonsByCustomer(byCustomer, unknownCustomers, contactIdentifiersOnSeveralCustomers);
	}
}

/// <summary>
/// The product of <see cref="ExternalCustomerContactPersons.Group"/>: the known customers mapped to their
/// contact persons, plus the unknown customers and the contact identifiers found on several customers.
/// </summary>
public sealed record ContactPersonsByCustomer(
	Dictionary<string, ExternalCustomerContactPersons> ByCustomer,
	IReadOnlyList<string> UnknownCustomers,
	IReadOnlyList<string> OnSeveralCustomers);
