using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// "AI-agenten sætter systemet op": kontoplan/finans, produktkataloget og tabel-analyse.
    ///
    /// Sikkerhedsprincip: LÆSNING er altid sikker; <b>SKRIVNING</b> sker kun når brugeren beder om det.
    /// </summary>
    public sealed partial class SetupAssistantTools : ISetupAssistantTools
    {
        /// <summary>En påtænkt ændring: menneske-læselig tekst + handling.</summary>
        private sealed partial record PlannedChange;

        /// <summary>Slår konto-nr/id op mod kontoplanen til pæn tekst (findes ikke → markér).</summary>
        private sealed class AccountResolver(IReadOnlyCollection<IAccount> accounts)
        {
            /// <summary>
            /// Duplicate account numbers are tolerated: GroupBy keeps the first account per number,
            /// so ToDictionary never throws on repeats and later duplicates are ignored.
            /// </summary>
            private readonly Dictionary<int, IAccount> _byNumber = accounts.GroupBy(it => it.Number).ToDictionary(it => it.Key, it => it.First());
            /// <summary>
            /// Same first-wins rule per id, so lookups by number and by id can resolve to different
            /// accounts when the chart contains duplicates.
            /// </summary>
            private readonly Dictionary<int, IAccount> _byId = accounts.GroupBy(it => it.Id).ToDictionary(it => it.Key, it => it.First());

            /// <summary>
            /// Never throws for an unknown number; it returns a marker text instead, so callers can
            /// show the result directly. Example: 1010 found gives "1010 Kasse", missing 9999 gives
            /// "konto 9999 (findes ikke i kontoplanen)".
            /// </summary>
            public string ByNumber(int number) =>
                _byNumber.TryGetValue(number, out IAccount a) ? $"{a.Number} {a.DisplayName}" : $"konto {number} (findes ikke i kontoplanen)";

            /// <summary>
            /// Same as ByNumber but keyed on id, and the missing-case text names the id rather than
            /// an account number.
            /// </summary>
            public string ById(int id) =>
                _byId.TryGetValue(id, out IAccount a) ? $"{a.Number} {a.DisplayName}" : $"konto-id {id} (findes ikke i kontoplanen)";

            /// <summary>True hvis kontoen findes i kontoplanen.</summary>
            public bool ExistsById(int id) => _byId.ContainsKey(id);

            /// <summary>True hvis kontoen er en fejlkonto (se <see cref="IsErrorAccount"/>).</summary>
            public bool IsErrorById(int id) =>
                _byId.TryGetValue(id, out IAccount a) && IsErrorAccount(a.Number, a.DisplayName);

            /// <summary>Samme som <see cref="IsErrorById"/>, men slået op på kontonummer.</summary>
            public bool IsErrorByNumber(int number) =>
                _byNumber.TryGetValue(number, out IAccount a) && IsErrorAccount(a.Number, a.DisplayName);

            /// <summary>True hvis kontoen findes OG er en <c>BalanceSheet</c>-konto.</summary>
            public bool IsBalanceByNumber(int number) =>
                _byNumber.TryGetValue(number, out IAccount a) && a is FinancialAccount { AccountKind: AccountKind.BalanceSheet };

            /// <summary>Den tilknyttede momstypes kode for en konto — eller null hvis kontoen ikke findes,
            /// ikke er en finanskonto, eller ikke har nogen momstype tilknyttet.</summary>
            public string VatCodeByNumber(int number) =>
                _byNumber.TryGetValue(number, out IAccount a) && a is FinancialAccount fa && fa.VatTypeId.HasValue
                    ? fa.VatType?.Code ?? $"momstype-id {fa.VatTypeId}"
                    : null;
        }

        /// <summary>Målfeltet i én DMR-fil.</summary>
        private sealed record DmrFieldSpec(DmrFieldKind Kind, string Label, DmrValueType ValueType,
            bool Recommended = false, string SuggestedSystemName = null, ProductAttributeKind? SuggestedKind = null);

        /// <summary>Kataloget: attributter, skabeloner, kategorier og produktantal pr. skabelon.</summary>
        private sealed record DmrData(
            List<ProductAttribute> Attributes,
            List<ProductTemplate> Templates,
            HashSet<int> SerialTemplates,
            Dictionary<int, List<string>> CategoriesByTemplate,
            Dictionary<int, int> ProductsByTemplate,
            bool ProductsCapped);
    }
}
