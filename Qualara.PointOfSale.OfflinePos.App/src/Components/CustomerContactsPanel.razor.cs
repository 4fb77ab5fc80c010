/*
 * Shows and edits the contact persons linked to one customer actor. When ActorId changes, the
 * panel clears its state and ReloadAsync fetches the contact field and the current contacts.
 * Search, add, create and remove each call the CustomerContacts service and, except search, reload
 * afterwards. Every action runs through RunAsync, which sets the busy flag and turns exceptions
 * into a shown error. After each await, the code checks that ActorId is unchanged, so a slow load
 * for an earlier customer never overwrites the current one.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;
    /// <summary>The customer's contact persons — actors linked through the customer's contact relationship field.</summary>
    public partial class CustomerContactsPanel : ComponentBase
    {
        [Inject] private CustomerContacts Contacts { get; set; } = default!;
        [Inject] private UiErrors Errors { get; set; } = default!;
        [Inject] private Texts T { get; set; } = default!;

        /// <summary>Actor id of the customer.</summary>
        [Parameter, EditorRequired] public int ActorId { get; set; }

        /// <summary>
        /// Stays null until a load returns a value; search, add and create pass it with the
        /// null-forgiving operator, so they assume a load has finished.
        /// </summary>
        private ContactField? _field;
        private IReadOnlyList<CustomerContact> _contacts = Array.Empty<CustomerContact>();
        private IReadOnlyList<CustomerContact>? _found;
        private string _search = "";
        private bool _creating;
        private string _name = "";
        private string? _phone;
        private string? _email;
        private int? _confirmRemove;
        private bool _loading, _busy;
        private string? _error;
        /// <summary>
        /// Holds the actor id last requested, so setting parameters again with the same ActorId
        /// does not reload.
        /// </summary>
        private int? _loadedFor;

        protected override async Task OnParametersSetAsync()
        {
            if (_loadedFor == ActorId)
                return;
            // Example: switching from actor 5 to 7 sets this to 7; if the user moves to 9 before
            // 7's load ends, the check below fails and only the run for 9 clears _loading.
            var requested = _loadedFor = ActorId;
            (_field, _contacts, _found) = (null, Array.Empty<CustomerContact>(), null);
            (_search, _creating, _confirmRemove, _error) = ("", false, null, null);
            _loading = true;
            await RunAsync(ReloadAsync);
            if (_loadedFor == requested)
                _loading = false;
        }

        /// <summary>
        /// Enter on blank search text does nothing.
        /// </summary>
        private Task SearchKeyAsync(KeyboardEventArgs e)
            => e.Key == "Enter" && !string.IsNullOrWhiteSpace(_search) ? SearchAsync() : Task.CompletedTask;

        private async Task SearchAsync() => await RunAsync(async () => _found = await Contacts.SearchAsync(_field!, _search));

        private async Task AddAsync(CustomerContact person)
            => await RunAsync(async () =>
            {
                await Contacts.AddAsync(ActorId, _field!, person.ActorId);
                _found = null;
                _search = "";
                await ReloadAsync();
            });

        private async Task CreateAsync()
            => await RunAsync(async () =>
            {
                await Contacts.CreateAsync(ActorId, _field!, _name, _phone, _email);
                (_creating, _name, _phone, _email, _search) = (false, "", null, null, "");
                await ReloadAsync();
            });

        private async Task RemoveAsync(CustomerContact contact)
            => await RunAsync(async () =>
            {
                await Contacts.RemoveAsync(contact.RelationId);
                _confirmRemove = null;
                await ReloadAsync();
            });

        private async Task ReloadAsync()
        {
            var actorId = ActorId;
            var loaded = await Contacts.LoadAsync(actorId);
            // Drops the result if the parameter changed during the await.
            if (actorId != ActorId)
                return;
            // A null result keeps the earlier values, which after a parameter reset means _field
            // stays null.
            if (loaded != null)
                (_field, _contacts) = loaded.Value;
        }

        private async Task RunAsync(Func<Task> action)
        {
            (_busy, _error) = (true, null);
            try
            {
                await action();
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                // Offline failures get a fixed localized message; any other exception except
                // OutOfMemoryException goes to Errors.Report, whose return value is shown.
                _error = ex is OfflineException
                    ? T["Sapera kan ikke nås lige nu."]
                    : Errors.Report(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the panel never stays busy.
                _busy = false;
            }
        }
    }
