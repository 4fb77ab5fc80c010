/*
 * Seeds its input fields from Draft on initialization, fills company details from a CVR lookup
 * when a valid number is typed, then builds a new CustomerDraft from the fields and passes it to
 * Customers. On success the created customer goes to OnCreated; on failure a message is stored in
 * _error.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Opret kunde direkte i Sapera som privat- eller erhvervskunde (med CVR-autofyld ved firma).
/// Kan Sapera ikke nås, kan kunden ikke oprettes.
/// </summary>
public partial class CustomerCreateDialog : ComponentBase
{
	[Parameter, EditorRequired]
	public CustomerDraft Draft { get; set; }

	[Parameter, EditorRequired]
	public EventCallback<CustomerInfo> OnCreated { get; set; }

	[Parameter, EditorRequired]
	public EventCallback OnClose { get; set; }

	[Inject]
	private CvrLookup Cvr { get; set; }

	[Inject]
	private Customers CustomerList { get; set; }

	[Inject]
	private UiErrors Errors { get; set; }

	[Inject]
	private Texts T { get; set; }

	/// <summary>
	/// _name starts empty and the other fields start null. OnInitialized copies five of them from
	/// Draft, while address, postal code and city are filled only by a CVR lookup.
	/// </summary>
	string _name = "", _phone, _email, _cvr, _number, _address, _postalCode, _city;

	string _error;

	bool _busy;

	protected override void OnInitialized()
	{
		_name = Draft.Name;
		_phone = Draft.Phone;
		_email = Draft.Email;
		_cvr = Draft.Cvr;
		_number = Draft.Number;
	}

	/// <summary>Udfyld kundens felter med virksomhedsoplysninger hentet fra CVR-registret.</summary>
	void FromCvr(CvrCompany company)
	{
		// Name, address, postal code and city are replaced only when the company has a value.
		// Phone and email fill only blank fields, so an already typed phone is kept even if the
		// company has a different one.
		_name = company.Name ?? _name;
		_cvr = company.Cvr;
		_phone = string.IsNullOrWhiteSpace(_phone) ? company.Phone : _phone;
		_email = string.IsNullOrWhiteSpace(_email) ? company.Email : _email;
		_address = company.Address ?? _address;
		_postalCode = company.PostalCode ?? _postalCode;
		_city = company.City ?? _city;
	}

	async Task CvrTypedAsync(ChangeEventArgs e)
	{
		_cvr = e.Value?.ToString()?.Trim();

		// For values IsCvrNumber rejects, or when lookup is disabled, only the trimmed _cvr is
		// stored.
		if (!CvrLookup.IsCvrNumber(_cvr) || !await Cvr.IsEnabledAsync()) return;

		try
		{
			CvrCompany company = await Cvr.CompanyAsync(_cvr);
			if (company is not null) FromCvr(company);
		}
		catch (Exception ex) when(ex is not OutOfMemoryException)
		{
			// An InvalidOperationException message is shown as is; other errors show whatever
			// Errors.Report returns.
			_error = ex is InvalidOperationException ? ex.Message : Errors.Report(ex);
		}
	}

	async Task CreateAsync()
	{
		_busy = true;
		_error = null;

		try
		{
			// IsCompany comes unchanged from the incoming Draft.
			CustomerInfo created = await CustomerList.CreateInSaperaAsync(
				new CustomerDraft(Draft.IsCompany, _name, _phone, _email, _cvr, _number, _address, _postalCode, _city));

			await OnCreated.InvokeAsync(created);
		}
		catch (Exception ex) when(ex is not OutOfMemoryException)
		{
			_error = ex is OfflineException ? T["Sapera kan ikke nås lige nu. Kunden kan ikke oprettes."] : Errors.Report(ex);
		}
		finally
		{
			// Runs after both success and failure, so _busy is always cleared.
			_busy = false;
		}
	}
}
