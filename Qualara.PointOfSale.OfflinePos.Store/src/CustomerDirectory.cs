using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Finds customers by name, phone or email - names can be repeated, so the phone number is what really identifies
/// someone. Created locally while offline go in ahead of the catalog, searched with the same criteria, and any a
/// later catalog already contains are left out rather than shown twice.
/// </summary>
public sealed class CustomerDirectory
{
	public CustomerDirectory(SnapshotCatalog catalog, Outbox outbox)
	{
		_catalog = catalog;
		_outbox = outbox;
	}

	public IReadOnlyList<CustomerInfo> Browse(int limit)
	{
		// A local customer is left out once the catalog holds their Sapera id, so nobody is shown
		// twice.
		var local = _outbox.LoadLocalCustomers()
			.Where(it => it.SaperaId is not { } id || _catalog.FindCustomer(id) is null)
			.Select(it => it.Customer);
		// Local customers come first, so with many of them the catalog part can be cut off
		// entirely by the limit.
		return local.Concat(_catalog.BrowseCustomers(limit)).Take(limit).ToList();
	}

	public IReadOnlyList<CustomerInfo> Search(string text, int limit = 30)
	{
		var query = text.Trim();
		if (query.Length == 0)
		{
			// An empty or blank query returns no one rather than everyone.
			return [];
		}

		var local = _outbox.LoadLocalCustomers()
			.Where(it => it.SaperaId is not { } id || _catalog.FindCustomer(id) is null)
			.Select(it => it.Customer).Where(it => Matches(it, query)).ToList();
		return local.Concat(_catalog.SearchCustomers(query, limit)).Take(limit).ToList();
	}

	/// <summary>The customer the receipt refers to. When it is not in the catalog a name is all that is known: the id is what identifies them, the rest comes later.</summary>
	public CustomerInfo Find(int id, string documentFullName)
	{
		if (_catalog.FindCustomer(id) is { } known)
		{
			return known;
		}

		// Only the text before the first comma is used. A first word of only digits is dropped, so
		// "1042 Jens Hansen, Vej 3" gives "Jens Hansen".
		var name = (documentFullName ?? "").Split(',')[0].Trim();
		var space = name.IndexOf(' ');
		if (space > 0 && name[..space].All(char.IsDigit))
		{
			name = name[(space + 1)..].Trim();
		}

		// With no usable name, the id is shown instead.
		return new CustomerInfo { Id = id, Name = name.Length > 0 ? name : $"Kunde {id}", Kind = CustomerKinds.Person };
	}

	/// <summary>A new customer, waiting until Sapera can take them.</summary>
	public CustomerInfo Create(string name, int kind, string? phone, string? email, int? clubGroupId = null, bool isConsentReceived = false, string? debtorCategory = null, string? cvr = null, string? address = null, string? postalCode = null, string? city = null)
	{
		var customer = new CustomerInfo
		{
			LocalId = Guid.NewGuid(),
			Name = name.Trim(),
			Kind = kind,
			Phone = Clean(phone),
			Email = Clean(email),
			ClubGroupId = clubGroupId,
			IsConsentReceived = isConsentReceived,
			DebtorCategory = debtorCategory,
			Cvr = Clean(cvr),
			Address = Clean(address),
			PostalCode = Clean(postalCode),
			City = Clean(city),
		};
		_outbox.AddCustomer(customer);
		return customer;
	}

	public CustomerInfo? FindByPhone(string phone)
	{
		var digits = PhoneDigits(phone);
		// Fewer than eight digits are not taken as a full number and find no one.
		if (digits.Length < 8)
		{
			return null;
		}

		var local = _outbox.LoadLocalCustomers()
			.Where(it => it.SaperaId is not { } id || _catalog.FindCustomer(id) is null)
			.Select(it => it.Customer)
			.FirstOrDefault(it => it.Phone is not null && PhoneDigits(it.Phone) == digits);
		return local ?? _catalog.FindCustomerByPhone(digits);
	}

	/// <summary>The last eight digits, which is what identifies a Danish phone number once country codes and spacing are set aside.</summary>
	public static string PhoneDigits(string phone)
	{
		var digits = new string(phone.Where(char.IsDigit).ToArray());
		// "+45 12 34 56 78" gives "4512345678", then "12345678". Shorter input comes back whole.
		return digits.Length > 8 ? digits[^8..] : digits;
	}

	private static bool Matches(CustomerInfo customer, string query) =>
		customer.Name.Contains(query, StringComparison.CurrentCultureIgnoreCase)
		|| (customer.Phone?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false)
		|| (customer.Email?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false);

	private static string? Clean(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

	private readonly SnapshotCatalog _catalog;
	private readonly Outbox _outbox;
}
