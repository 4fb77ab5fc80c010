/*
 * Detects three-way edit conflicts on an order. A value is compared in three versions: the
 * original the local edit started from, the local edit, and the version stored now. A conflict is
 * reported when both the local edit and the stored version differ from the original. Named header
 * fields are checked first, then free-form Values entries by key, then lines matched by Id. The
 * result is the list of display names of conflicting fields and lines in that order, and it is
 * empty when the two edits can be merged.
 */
using Localization = Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public static class OrderEditConflicts
{
    public static IReadOnlyList<string> Conflicts(this OrderEdit original, OrderEdit edited, OrderEdit now)
    {
        var conflicts = new List<string>();

        // Equals compares boxed values by value. If both sides changed a field to the same new
        // value, it still counts as a conflict.
        void Both<T>(string name, Func<OrderEdit, T> value)
        {
            if (!Equals(value(edited), value(original)) && !Equals(value(now), value(original)))
            {
                conflicts.Add(name);
            }
        }

        Both("kunde", it => it.CustomerId);
        Both("e-mail", it => it.Email.Clean());
        Both("telefon", it => it.Phone.Clean());
        Both("rekvisitionsnummer", it => it.RequisitionNumber.Clean());
        Both("kundens reference", it => it.CustomerReferenceNumber.Clean());
        Both("produktinstans", it => it.ProductInstanceId);
        Both("emne", it => it.Subject.Clean());
        Both(Localization.Texts.L("lovet færdig"), it => it.PromisedAt);
        Both("opgavebeskrivelse", it => it.TaskDescription.Clean());
        Both("tildelt", it => it.AssigneeUserId);
        Both("opgavestatus", it => it.TaskStateId);
        Both("start", it => it.TaskStart);
        Both("slut", it => it.TaskEnd);
        Both("note", it => it.PublicNote.Clean());
        Both("intern note", it => it.InternalNote.Clean());
        Both("ordretype", it => it.TypeId);
        Both(Localization.Texts.L("betalingsbetingelse"), it => it.PaymentTerm);
        Both(Localization.Texts.L("maks. beløb"), it => it.MaxTotal);
        Both(Localization.Texts.L("fakturadato"), it => it.InvoiceDate);
        Both(Localization.Texts.L("anden betaler"), it => it.OtherPayerId);
        Both(Localization.Texts.L("leveringsadresse"), it => it.DeliveryAddress);
        Both(Localization.Texts.L("overordnet ordre"), it => it.ParentOrderId);
        Both(Localization.Texts.L("afdeling"), it => it.OrganizationalUnitId);
        Both(Localization.Texts.L("afhentes i"), it => it.CollectAtUnitId);

        // Only keys from the edited and original versions are visited. A key absent from a version
        // reads as null through GetValueOrDefault, so adding or removing a key counts as a change
        // from or to null.
        foreach (var name in edited.Values.Keys.Union(original.Values.Keys))
        {
            Both(name, it => it.Values.GetValueOrDefault(name));
        }

        // Lines without an Id have not been saved yet and cannot conflict. A saved line is checked
        // only when the local edit removed it (mine is null) or changed it. It then conflicts if
        // the stored version has removed it or changed it too.
        foreach (var line in original.Lines.Where(it => it.Id is not null))
        {
            var mine = edited.Lines.FirstOrDefault(it => it.Id == line.Id);
            if (mine != null && OrderLineChanges.Between(line, mine).Count == 0)
            {
                continue;
            }

            if (now.Lines.FirstOrDefault(it => it.Id == line.Id) is not { } theirs)
            {
                conflicts.Add(Localization.Texts.LF("linjen {0} er fjernet", line.Name));
            }
            else if (OrderLineChanges.Between(line, theirs).Count > 0)
            {
                conflicts.Add(Localization.Texts.LF("linjen {0}", line.Name));
            }
        }

        return conflicts;
    }

    /// <summary>
    /// Whitespace-only or null text becomes null and other text is trimmed, so "  " versus null or
    /// "a " versus "a" is not a change.
    /// </summary>
    private static string Clean(this string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
}
