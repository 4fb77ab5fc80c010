/*
 * Saves a new customer through the customer list, or leaves edit mode after an edit, then reloads
 * the grid and reopens the saved customer from the fresh rows. SaveNewAsync resets the create
 * form, searches for the new name so the reload lists it, and looks for the customer in the grid
 * first and then among the customers held on the device. SaveEditAsync swaps the open card for the
 * reloaded row with the same id. It also holds the page's tab names and the set of tabs loaded
 * from Sapera.
 */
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
    private static readonly (string Tab, string Title)[] Tabs =
    [
        ("Sales", Texts.K("Salg")), ("SalesOrders", Texts.K("Salgsordrer")), ("SalesOrderQuotes", Texts.K("Tilbud")),
        ("Invoices", Texts.K("Fakturaer")), ("ActorFinancialEntreis", Texts.K("Posteringer")),
        ("ProductInstances", Texts.K("Serienummervarer")), ("EntityNotes", Texts.K("Noter")),
        ("ActorAttachments", Texts.K("Vedhæftninger")), ("InventoryClaims", Texts.K("Reklamationer")),
        ("InventoryEntries", Texts.K("Lagerposteringer")), ("CustomerSubscriptions", Texts.K("Abonnementer")),
        ("CustomerRentalContracts", Texts.K("Lejekontrakter")), ("Surveys", Texts.K("")), ("SmsMessages", Texts.K("SMS")),
        ("Dispatches", Texts.K("Leveringer")), ("CustomerDiscounts", Texts.K("Rabatter")),
        ("LoyaltyPrograms", Texts.K("Fordelsprogrammer")), ("Tasks", Texts.K("Opgaver")),
        ("ContactPersons", Texts.K("Kontaktpersoner")), ("ActorFinancialAddress", Texts.K("Adresser")),
        ("CustomerSentEmails", Texts.K("Sendte mails")), ("InterestHistory", Texts.K("Renter")),
    ];

    /// <summary>The tabs loaded from the server: every tab except contact persons and interest history.</summary>
    private static readonly HashSet<string> SaperaTabs =
        Tabs.Select(it => it.Tab).Where(it => it is not ("ContactPersons" or "InterestHistory")).ToHashSet();

    private async Task SaveNewAsync()
    {
        CustomerInfo customer =
            CustomerList.Create(_newName, _newCompany, _newPhone, _newEmail);
        _creating = false;
        _newName = "";
        _newPhone = null;
        _newEmail = null;
        // Searching for the new name narrows the reloaded grid to rows with that name, so the
        // matching row below can be among them.
        _search = customer.Name;
        await LoadAsync();
        // A device row matches only the same LocalId, and a Sapera row matches only when the saved
        // customer has no LocalId. With a null LocalId, the first listed row without one is
        // opened.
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
        // Without a grid, or when no reloaded row has the open id, the previous card stays open as
        // it was.
        _open = _grid?.Listed?.FirstOrDefault(it => it.Id == _open?.Id) ?? _open;
    }
}
