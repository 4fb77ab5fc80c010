using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.App.Bookkeeping;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The Customers route: the customer list with its tabs. New and edited customers are saved on the
/// device first, and the saved customer is selected again once the list has reloaded.</summary>
public partial class CustomersPage : ComponentBase
{
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>The tab names with their display texts.</summary>
    private static readonly (string Name, string Text)[] Tabs =
    [
        ("Sales", "Salg".K()), ("SalesOrders", "Salgsordrer".K()), ("SalesOrderQuotes", "Tilbud".K()),
        ("Invoices", "Fakturaer".K()), ("ActorFinancialEntreis", "Posteringer".K()),
        ("ProductInstances", "Serienummervarer".K()), ("EntityNotes", "Noter".K()),
        ("ActorAttachments", "Vedhæftninger".K()), ("InventoryClaims", "Reklamationer".K()),
        ("InventoryEntries", "Lagerposteringer".K()), ("CustomerSubscriptions", "Abonnementer".K()),
        ("CustomerRentalContracts", "Lejekontrakter".K()), ("Surveys", "".K()), ("SmsMessages", "SMS".K()),
        ("Dispatches", "Leveringer".K()), ("CustomerDiscounts", "Rabatter".K()),
        ("LoyaltyPrograms", "Fordelsprogrammer".K()), ("Tasks", "Opgaver".K()),
        ("ContactPersons", "Kontaktpersoner".K()), ("ActorFinancialAddress", "Adresser".K()),
        ("CustomerSentEmails", "Sendte mails".K()), ("InterestHistory", "Renter".K()),
    ];

    /// <summary>The tabs loaded from the server: every tab except contact persons and interest history.</summary>
    private static readonly HashSet<string> SaperaTabs =
        Tabs.Select(it => it.Name).Where(it => it is not ("ContactPersons" or "InterestHistory")).ToHashSet();

    private async Task SaveNewAsync()
    {
        CustomerInfo customer =
            CustomerList.Create(_newName, _newCompany, _newPhone, _newEmail);
        _creating = false;
        _newName = "";
        _newPhone = null;
        _newEmail = null;
        _search = customer.Name;
        await LoadAsync();
        _open = _grid?.Listed?.FirstOrDefault(it =>
                    it.LocalId != null == (customer.LocalId != null) &&
                    (it.LocalId == null || it.LocalId == customer.LocalId)) ??
                CustomerList.FromDevice(customer.Name).FirstOrDefault(it =>
                    it.LocalId != null == (customer.LocalId != null) &&
                    (it.LocalId == null || it.LocalId == customer.LocalId));
    }

    private async Task SaveEditAsync()
    {
        _editing = null;
        await LoadAsync();
        _open = _grid?.Listed?.FirstOrDefault(it => it.Id == _open?.Id) ?? _open;
    }
}
