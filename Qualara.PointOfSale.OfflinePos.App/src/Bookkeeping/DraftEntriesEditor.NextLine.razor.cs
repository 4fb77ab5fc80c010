/*
 * Builds the draft line to add below an existing one, or at the start when there is none. A line
 * under an appendix whose lines without a contra account don't sum to zero gets that appendix and
 * the amount that balances it. Any other line gets a new appendix number: the service is asked
 * once and the answer is cached in _nextAppendix, then raised above every number already in
 * _lines.
 */
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public partial class DraftEntriesEditor
{
    private async Task<DraftLine> NextLineAsync(DraftLine? above)
    {
        // Falls back to today's local date when there is no line above.
        DateTimeOffset date = above?.Date ?? this.Time.GetLocalNow().Date;

        // Under an appendix that doesn't balance, the new line joins that appendix
        // with the amount that balances it, and copies its texts and dates.
        int? appendix = above?.AppendixNo;

        // Example: if the appendix nets to 150, the new line gets Credit 150; if it nets to -80,
        // it gets Debit 80.
        if
        (
            appendix is int wrapAppendix
            && this._lines.Where(it => it.AppendixNo == wrapAppendix && it.ContraAccountId is null).Sum(it => it.Amount) is var net
            && net != 0m
        )
            return new DraftLine
            {
                AppendixNo = wrapAppendix,
                Date = date,
                Debit = net < 0m ? -net : null,
                Credit = net > 0m ? net : null,
                Description = above!.Description,
                InvoiceIdentifier = above!.InvoiceIdentifier,
                RequisitionNumber = above!.RequisitionNumber,
                AlternativeAppendixNumber = above!.AlternativeAppendixNumber,
                DueDate = above!.DueDate,
                Kind = above!.Kind
            };

        try
        {
            // The service is only called while the cache is null.
            int next = this._nextAppendix ??= await this.Books.NextAppendixAsync
            (
                this.Draft.Id
            );

            // With no numbered lines, Max gives null, so the floor is 1. If the cache says 7 but a
            // line already has 9, the result is 10.
            next = Math.Max(next, this._lines.Max(it => it.AppendixNo).GetValueOrDefault() + 1);

            this._nextAppendix = next;

            return new DraftLine
            {
                AppendixNo = next,
                Date = date,
                Kind = this.Draft.DefaultKind
            };
        }
        catch (Exception exception) when (exception is not OutOfMemoryException && exception is not OfflineException) /* boundary */
        {
            // Offline and out-of-memory errors are not caught and reach the caller; every other
            // error is reported and shown to the user.
            this._error = this.T.Format
            (
                "Sapera gav ikke næste bilagsnummer: {0}",
                this.Errors.Report
                (
                    exception,
                    nameof(this.NextLineAsync)
                )
            );

            // The fallback line has no appendix number.
            return new DraftLine
            {
                Date = date,
                Kind = this.Draft.DefaultKind
            };
        }
    }
}
