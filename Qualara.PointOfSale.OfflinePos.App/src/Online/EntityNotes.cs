/*
 * Lists, adds and deletes notes attached to another entity through the remote entity note service.
 * Each call runs through the register session's CallAsync, tagged with the method name. A
 * NoteOwner's Type and Id pick the notes, and the public constants supply type names for that
 * Type. Listing fetches a single page and returns it newest first. Adding stamps the current time,
 * and deleting throws unless the service reports success.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Core;
using Qualara.Media.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

/// <summary>
/// Type is sent as the owner type system name and Id as the owner id. Identifier is only sent when
/// a note is created, and is left out when it is blank.
/// </summary>
public sealed record NoteOwner(string Type, int Id, string Identifier);

public sealed class EntityNotes
{
    private readonly RegisterAccess access;
    /// <summary>
    /// Listing always asks for the page at offset 0 with this count, so an owner with more notes
    /// gets only this many, and the sort happens after the fetch.
    /// </summary>
    private const int MaxNotes = 100;

    public const string SalesOrder = nameof(SalesOrder);
    public const string Actor = nameof(Actor);
    public const string Invoice = nameof(Invoice);
    /// <summary>
    /// Unlike the other constants, this owner type name differs from the member's own name.
    /// </summary>
    public const string Appendix = "AccountingAppendix";

    public EntityNotes(RegisterAccess access) => this.access = access;

    public async Task<IReadOnlyList<EntityNoteItem>> ListAsync(NoteOwner owner)
        => await this.access.Session.CallAsync(async clients =>
            {
                // The filter holds exactly one owner descriptor, so the page has notes of that
                // owner only.
                var notes = (await clients.Resolve<IEntityNoteApiServiceAsyncClient>()
                    .GetEntityNotePageAsync(new()
                    {
                        Offset = 0,
                        Count = MaxNotes,
                        OwnersFilter = new NullableEntityNoteOwnersFilter
                        {
                            Owners = new List<EntityNoteOwnerDescriptor>
                            {
                                new() { OwnerId = owner.Id, OwnerTypeSystemName = owner.Type },
                            }.ToOptional<IList<EntityNoteOwnerDescriptor>>(),
                        }.ToOptional(),
                    })).UnwrapValue().Entries;

                // Blank note text becomes null. At takes the note's own Date and falls back to its
                // creation time, so an undated note created at 10:00 sorts as 10:00. If both are
                // missing, At is null.
                return notes
                    .Select(it => new EntityNoteItem(
                        it.Id,
                        it.Subject,
                        string.IsNullOrWhiteSpace(it.Note) ? null : it.Note,
                        it.Date ?? it.CreatedInfo?.ModifiedAt,
                        it.CreatedInfo?.ModifiedAt,
                        it.UpdatedInfo?.ModifiedAt))
                    .OrderByDescending(it => it.At)
                    .ToList();
            }, nameof(ListAsync));

    /// <summary>
    /// Subject is trimmed, so a null subject throws before the service is called. The note is
    /// created for the current organizational unit.
    /// </summary>
    public async Task AddAsync(NoteOwner owner, string subject, string text)
        => await this.access.Session.CallAsync(async clients =>
            (await clients.Resolve<IEntityNoteApiServiceAsyncClient>()
                .CreateEntityNoteAsync(new CreateEntityNoteCommand
                {
                    Subject = subject.Trim(),
                    Owner = new EntityNoteOwnerSource
                    {
                        OwnerId = owner.Id,
                        OwnerTypeSystemName = owner.Type,
                        OwnerIdentifier = string.IsNullOrWhiteSpace(owner.Identifier) ? null : owner.Identifier.ToOptional(),
                    }.ToOptional(),
                    CreateForCurrentOrganizationalUnit = true.ToOptional(),
                    ModelUpdates = new List<IModelUpdateContract<EntityNote>>
                    {
                        new ChangeEntityNoteModelUpdate
                        {
                            // Blank text is stored as null, otherwise the trimmed text. Date is
                            // the local current time, so a new note lists first.
                            Note = new Optional<string> { Value = string.IsNullOrWhiteSpace(text) ? null : text.Trim() },
                            Date = new Optional<DateTimeOffset?> { Value = DateTimeOffset.Now },
                        },
                    },
                })!).UnwrapValue(), nameof(AddAsync));

    public async Task DeleteAsync(int noteId)
        => await this.access.Session.CallAsync(async clients =>
            {
                // Any result code other than Success, for example a missing note, raises the
                // localized error instead of returning quietly.
                if ((await clients.Resolve<IEntityNoteApiServiceAsyncClient>()
                        .DeleteEntityNoteAsync(new DeleteEntityNoteCommand { EntityNoteId = noteId })).UnwrapValue()
                    != Qualara.Core.Contract.Api.Response.Result.DeleteResultCode.Success)
                    throw new InvalidOperationException(L("Sapera ville ikke slette notatet."));
                // This value only gives the lambda a result to pass through CallAsync, and callers
                // never see it.
                return true;
            }, nameof(DeleteAsync));
}
