// Stand-in for a Worldline card terminal's REST API (v1 and v2 paths, as WorldlineTerminal calls them): every
// sale is approved at once with a customer and a merchant receipt; an aborted one ends "Aborted"; a settlement counts
// the sales since the last one. Keys and the Samport-Keyed-Hash signature are not checked.
using System.Collections.Concurrent;
using System.Globalization;

namespace Qualara.Stubs.Devices;

public static class Terminal
{
    private sealed record Sale(int TransactionAmount, string? CurrencyCode, int? ReceiptWidthCharacters);

    public static void Map(WebApplication app)
    {
        var operations = new ConcurrentDictionary<string, (Sale Sale, bool Aborted)>();
        var settled = new ConcurrentDictionary<string, bool>();
        var api = app.MapGroup("api/{version}");
        api.MapPost("Sales", (string operationId, Sale sale) =>
        {
            operations[operationId] = (sale, false);
            app.Logger.LogInformation("Terminal: sale {Operation} of {Amount} øre", operationId, sale.TransactionAmount);
            return Results.Ok();
        });
        api.MapGet("Dialogs/{operation}", (string operation) =>
            operations.ContainsKey(operation) ? Results.Ok(new { Title = "Worldline", Text = "Indsæt kort" }) : Results.NotFound());
        api.MapPost("Abort/{operation}", (string operation) =>
        {
            operations.AddOrUpdate(operation, _ => (new Sale(0, null, null), true), (_, it) => (it.Sale, true));
            return Results.Ok();
        });
        api.MapGet("Sales/{operation}/status", (string operation) =>
        {
            if (!operations.TryGetValue(operation, out var it)) return Results.NotFound();
            if (it.Aborted) return Results.Ok(new { TransactionOutcome = "Aborted", TerminalResponse = new { Description = "Afbrudt" } });
            var amount = (it.Sale.TransactionAmount / 100m).ToString("0.00", CultureInfo.InvariantCulture);
            var text = $"Worldline (stand-in)\n{(it.Sale.TransactionAmount < 0 ? "Retur" : "Køb")} {it.Sale.CurrencyCode} {amount}\nVisa ************1234\nGodkendt\n";
            return Results.Ok(new
            {
                TransactionOutcome = "Approved", TransactionId = operation, CardProductName = "Visa", TerminalResponse = new { Description = "Godkendt" },
                Receipt = new { Customer = new { ShouldPrint = true, Plain = text }, Merchant = new { ShouldPrint = true, Plain = text } },
            });
        });
        api.MapPost("Captures", () => Results.Ok(new
        {
            TransactionOutcome = "Approved", TerminalResponse = new { Description = "Afstemt" },
            Receipt = new { Merchant = new { ShouldPrint = true, Plain = $"Worldline (stand-in)\nAfstemning: {operations.Where(it => !it.Value.Aborted).Count(it => settled.TryAdd(it.Key, true))} handler\n" } },
        }));
    }
}
