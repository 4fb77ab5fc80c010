/*
 * Runs a set of setup checks for one organizational unit and turns each into a single result item.
 * Each check wraps its work in Safe under a fixed key and title, so one failing check does not
 * stop the others. A check fetches its data through a service client resolved from
 * _modelController, then sorts and compares that data in memory. It ends in Missing, Warning, Ok
 * or WarnOnErrorAccounts, with detail lines attached. The caller supplies an AccountResolver or
 * the plain account list. The four finance-setup checks each fetch the setup again through
 * LoadFinancialSetup, and the error-account test is shared through IsErrorAccount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// <see cref="ISetupAssistantTools"/> implementeret mod Misavia-applikationslaget via
/// <see cref="ModelController"/>. Hvert tjek er sin egen <em>Safe</em> — én svigtende
/// kapabilitet giver &quot;kunne ikke undersøges&quot; for netop sit tjek.
///
/// Hvert tjek HENTER detaljen via API'et, og alt sammenligningsarbejde sker i .NET.
/// </summary>
public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    // ---------- Betalingsmidler ----------

    private SetupCheckItem CheckPaymentOutOptions(int ouId, AccountResolver accounts)
    {
        // The key and title passed to Safe are repeated in every result call below, so a change
        // must be made in all of them at once.
        return Safe("payment_out_options", "Udbetalingsmuligheder", () =>
        {
            // ToList materialises the options once, so the counts and the several filters below do
            // not enumerate the service result again.
            var options = _modelController.Resolve<IOutgoingPaymentOptionApiServiceClient>()
                .GetOutgoingPaymentOptionsByOrganizationalUnit(new GetOutgoingPaymentOptionsByOrganizationalUnitRequest
                {
                    OrganizationalUnitId = ouId.ToOptional()
                })
                .UnwrapGetResultValue().Items.ToList();
            // No options at all yields Missing rather than Warning, and none of the classification
            // below runs.
            if (options.Count == 0)
            {
                return Missing("payment_out_options", "Udbetalingsmuligheder",
                    "Ingen udbetalingsmuligheder oprettet.");
            }

            // Deaktiverede fejler ikke — de vises blot i detaljerne.
            var disabled = options.Where(it => !it.IsEnabled)
                                  .Select(it => $"Deaktiveret: {it.DisplayName}")
                                  .ToList();
            // Only enabled options count toward totals and warnings; disabled ones survive only as
            // detail lines.
            var enabled = options.Where(it => it.IsEnabled).ToList();

            // An account id of zero or below is treated as no account assigned.
            var unassigned = enabled.Where(it => it.FinancialAccountId <= 0)
                                    .Select(it => it.DisplayName)
                                    .ToList();
            // The details list holds the enabled options with an account, followed by the
            // disabled-option lines.
            var assigned = enabled.Where(it => it.FinancialAccountId > 0)
                                  .Select(it => $"{it.DisplayName} → {accounts.ById(it.FinancialAccountId)}")
                                  .Concat(disabled)
                                  .ToList();
            // These are the assigned options whose account the resolver flags as an error account,
            // which makes them a subset of the assigned list.
            var errorAccounts = enabled.Where(it => it.FinancialAccountId > 0
                                                    && accounts.IsErrorById(it.FinancialAccountId))
                                       .Select(it => $"{it.DisplayName} → {accounts.ById(it.FinancialAccountId)}")
                                       .ToList();
            // Error accounts are only reported when every enabled option has an account. For
            // example, with 3 enabled options where 1 lacks an account and 1 points to an error
            // account, the missing-account warning wins and the error account goes unmentioned.
            if (unassigned.Count == 0 && errorAccounts.Count > 0)
            {
                return WarnOnErrorAccounts("payment_out_options", "Udbetalingsmuligheder",
                    errorAccounts, enabled.Count, "udbetalingsmuligheder", assigned);
            }
            if (unassigned.Count == 0)
            {
                return Ok("payment_out_options", "Udbetalingsmuligheder",
                    $"{enabled.Count} udbetalingsmuligheder, alle med konto.", assigned);
            }

            // The missing-account lines come first in the details, followed by the assigned and
            // disabled lines.
            return Warning("payment_out_options", "Udbetalingsmuligheder",
                $"{unassigned.Count} af {enabled.Count} udbetalingsmuligheder mangler konto.",
                unassigned.Select(it => $"Mangler konto: {it}")
                          .Concat(assigned)
                          .ToList());
        });
    }

    /// <summary>
    /// Checks that card issuers exist for the unit; a missing account on an issuer is reported as
    /// information, not as a warning.
    /// </summary>
    private SetupCheckItem CheckCardIssuers(int ouId)
    {
        return Safe("card_issuers", "Kortudstedere", () =>
        {
            // UnwrapValues is used here, while the payment-option check reads Items from a single
            // value, because the two clients return different result shapes.
            var issuers = _modelController.Resolve<ICardIssuerApiServiceClient>()
                .GetCardIssuerInfos(new GetCardIssuerInfosRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapValues().ToList();
            if (issuers.Count == 0)
            {
                return Missing("card_issuers", "Kortudstedere", "Ingen kortudstedere oprettet.");
            }

            // The account text comes from the issuer's own FinancialAccount object, not from the
            // AccountResolver.
            var withAccount = issuers.Where(it => it.FinancialAccount != null)
                                     .Select(it => $"{it.Name} → {it.FinancialAccount!.Number} {it.FinancialAccount.DisplayName}")
                                     .ToList();
            var without = issuers.Count(it => it.FinancialAccount == null);
            // This is a copy, so adding the summary line does not change withAccount, whose Count
            // feeds the message below.
            var details = withAccount.ToList();
            if (without > 0)
            {
                // Bevidst IKKE et advarselstjek: uden egen konto bruges indbetalingsmulighedens konto.
                details.Add($"{without} kortudsteder(e) uden egen konto → bruger indbetalingsmulighedens konto. By-design.");
            }

            // Once any issuer exists, the result is Ok. For example, 5 issuers with 2 own accounts
            // gives "5 kortudstedere (2 med egen konto, 3 bruger ...)".
            return Ok("card_issuers", "Kortudstedere",
                $"{issuers.Count} kortudstedere ({withAccount.Count} med egen konto, {without} bruger indbetalingsmulighedens konto).",
                details);
        });
    }

    // ---------- Finans ----------

    private SetupCheckItem CheckFinancePeriods()
    {
        // Covers every financial period returned; the request carries no unit id.
        return Safe("finance_periods", "Finansperioder", () =>
        {
            // Sorting by StartDate lets First and Last below give the earliest start and the
            // latest-starting period.
            var periods = _modelController.Resolve<IFinancialPeriodApiServiceClient>()
                .GetFinancialPeriods(new GetFinancialPeriodsRequest())
                .UnwrapValues().OrderBy(it => it.StartDate).ToList();
            if (periods.Count == 0)
            {
                return Missing("finance_periods", "Finansperioder", "Ingen finansperioder oprettet.");
            }

            // The span joins the first period's start date with the end date of the last-starting
            // period, both in dd-MM-yyyy format.
            var span = $"{periods.First().StartDate:dd-MM-yyyy} – {periods.Last().EndDate:dd-MM-yyyy}";
            // Om spændvidden er den rigtige, afgør kunden — tjekket ser kun efter en aktuel periode.
            if (periods.All(it => it.Kind != FinancialPeriodKind.Current))
            {
                // A warning is given only when no period has Kind Current; the number and span of
                // periods are never judged.
                return Warning("finance_periods", "Finansperioder",
                    $"{periods.Count} finansperioder ({span}), men ingen aktuel periode dækker i dag. Bekræft at perioden matcher kundens ønske.");
            }
            return Ok("finance_periods", "Finansperioder",
                $"{periods.Count} finansperioder ({span}), aktuel periode findes. Bekræft at perioden matcher kundens ønske.");
        });
    }

    /// <summary>
    /// Flags VAT types that have a rate but no account at all, then types that point at any error
    /// account.
    /// </summary>
    private SetupCheckItem CheckVatTypes(int ouId, AccountResolver accounts)
    {
        return Safe("vat_types", "Momstyper", () =>
        {
            // The null-forgiving operator assumes the unwrapped value is present; a null here
            // would throw inside Safe and mark only this check as failed.
            var vatTypes = _modelController.Resolve<IVatTypeApiServiceClient>()
                .GetAllVatTypes(new GetAllVatTypesRequest { OrganizationalUnitId = ouId.ToOptional() })
                .UnwrapValue()!.ToList();
            if (vatTypes.Count == 0)
            {
                return Missing("vat_types", "Momstyper", "Ingen momstyper oprettet.");
            }

            // Sats uden konto: moms beregnes men posteres ingen steder.
            var ratedButAccountless = vatTypes.Where(it => Nz(it.Rate) > 0 || Nz(it.UsedVatRate) > 0 || Nz(it.EuVatRate) > 0)
                                              .Where(it => it.AccountId == null && it.UsedVatAccountId == null
                                                         && it.EuIncomingVatAccount == null && it.EuReverseVatAccount == null)
                                              .Select(it => it.Code + " " + it.DisplayName)
                                              .ToList();
            // The assigned details only show the main AccountId, even though the used-VAT and EU
            // accounts are also tested below.
            var assigned = vatTypes.Where(it => it.AccountId != null)
                                   .Select(it => $"{it.DisplayName} → {accounts.ById(it.AccountId!.Value)}")
                                   .ToList();
            // All four possible account references are checked, and one error account among them
            // is enough to list the type.
            var errorAccounts = vatTypes.Where(it => new[] { it.AccountId, it.UsedVatAccountId,
                                                             it.EuIncomingVatAccount?.Id, it.EuReverseVatAccount?.Id }
                                                      .Any(id => id.HasValue && accounts.IsErrorById(id.Value)))
                                        .Select(it => it.Code + " " + it.DisplayName)
                                        .ToList();

            // The rated-but-accountless case takes priority. Its details also carry the
            // error-account types, prefixed "Fejlkonto:", so those are not lost.
            if (ratedButAccountless.Count > 0)
            {
                return Warning("vat_types", "Momstyper",
                    $"{ratedButAccountless.Count} momstype(r) har sats men INGEN konto — fejler lydløst ved bogføring.",
                    ratedButAccountless.Select(it => $"Sats uden konto: {it}")
                                       .Concat(errorAccounts.Select(it => $"Fejlkonto: {it}"))
                                       .Concat(assigned)
                                       .ToList());
            }
            // This branch is reached only when every rated type has at least one account.
            if (errorAccounts.Count > 0)
            {
                return WarnOnErrorAccounts("vat_types", "Momstyper",
                    errorAccounts, vatTypes.Count, "momstyper", assigned);
            }
            // Ok shows the total count and the main-account mapping of each type.
            return Ok("vat_types", "Momstyper", $"{vatTypes.Count} momstyper, konto sat hvor sats ≠ 0.", assigned);
        });
    }

    // ---------- Finansopsætning ----------

    private FinancialSetup? LoadFinancialSetup(int ouId)
    {
        // Each caller treats a null result as "no finance setup on the unit". The setup is fetched
        // anew on every call, with nothing kept between checks.
        return _modelController.Resolve<IFinancialSetupApiServiceClient>()
            .GetFinancialSetupByOrganizationUnit(new GetFinancialSetupByOrganizationUnitRequest
            {
                OrganizationUnitId = ouId
            })
            .UnwrapValue()
            .GetValueOrDefault();
    }

    /// <summary>
    /// Verifies that every account id set in the finance setup exists in this unit's chart of
    /// accounts, as seen through the resolver.
    /// </summary>
    private SetupCheckItem CheckFinanceSetupAccountRefs(int ouId, AccountResolver accounts)
    {
        // Kontiene i finansopsætningen kan være kopieret fra et ANDET regnskab.
        return Safe("finance_setup_account_refs", "Finansopsætning – kontoreferencer", () =>
        {
            // A missing setup ends the check as Missing before any reference is read.
            var setup = LoadFinancialSetup(ouId);
            if (setup == null)
            {
                return Missing("finance_setup_account_refs", "Finansopsætning – kontoreferencer",
                    "Ingen finansopsætning på OU'et.");
            }

            // There are sixteen labelled references. Adding a new one here also raises the count
            // shown in the Ok message.
            var named = new[]
            {
                ("Første balancekonto", setup.FirstBalanceAccountId),
                ("Standard salgskonto", setup.DefaultSalesAccountId),
                ("Standard rabatkonto", setup.DefaultDiscountAccountId),
                ("Standard brugt salgskonto", setup.DefaultUsedSalesAccountId),
                ("Standard kontantkonto", setup.DefaultCashFinancialAccountId),
                ("Standard bankkonto", setup.DefaultBankFinancialAccountId),
                ("Gavekortkonto", setup.DefaultVoucherFinancialAccountId),
                ("Afrundingskonto", setup.RoundingFinancialAccountId),
                ("Standard kundekonto", setup.DefaultCustomerAccountId),
                ("Lager tilgang", setup.DefaultAdditionStockAccountId),
                ("Lager afgang", setup.DefaultSubtractionStockAccountId),
                ("Standard vareforbrugskonto", setup.DefaultCostOfSalesAccountId),
                ("For meget i kassen", setup.PositiveSettlementAccountId),
                ("For lidt i kassen", setup.NegativeSettlementAccountId),
                ("Standard leverandørkonto", setup.DefaultSupplierAccountId),
                ("Tilgodeseddelkonto", setup.RefundAccountId)
            };
            // Ids of zero or below count as unset and are skipped. Only ids that are set but
            // unknown to the resolver are reported, by their label.
            var missing = named.Where(it => it.Item2 > 0 && !accounts.ExistsById(it.Item2))
                               .Select(it => it.Item1)
                               .ToList();
            // The Ok text reports named.Length, so it says all 16 even when some of them were
            // unset and skipped.
            if (missing.Count == 0)
            {
                return Ok("finance_setup_account_refs", "Finansopsætning – kontoreferencer",
                    $"Alle {named.Length} obligatoriske kontoreferencer findes i regnskabet.");
            }
            // The details list holds just the labels of the dangling references.
            return Warning("finance_setup_account_refs", "Finansopsætning – kontoreferencer",
                $"KRITISK: {missing.Count} kontoreference(r) peger på en konto der ikke findes i dette regnskab (typisk kopieret fra et andet regnskab).",
                missing);
        });
    }

    /// <summary>
    /// Requires that the default customer and supplier collective accounts demand an actor.
    /// </summary>
    private SetupCheckItem CheckActorRequired(int ouId, IReadOnlyList<FinancialAccount> accounts)
    {
        return Safe("actor_required", "Aktørkrav på samlekonti", () =>
        {
            // The setup is fetched again here rather than shared with the other setup checks.
            var setup = LoadFinancialSetup(ouId);
            if (setup == null)
            {
                return Missing("actor_required", "Aktørkrav på samlekonti", "Ingen finansopsætning på OU'et.");
            }

            var unprotected = new List<string>();
            foreach (var (id, label) in new[]
            {
                (setup.DefaultCustomerAccountId, "Debitor-samlekonto"),
                (setup.DefaultSupplierAccountId, "Kreditor-samlekonto")
            })
            {
                // An id that matches no account in the list gives null and is silently skipped, so
                // an unset or dangling id does not count as unprotected.
                var account = accounts.FirstOrDefault(it => it.Id == id);
                if (account != null && !account.IsActorRequired)
                {
                    unprotected.Add($"{label} {account.Number} {account.DisplayName}");
                }
            }
            // Ok is also returned when neither account could be found in the list.
            if (unprotected.Count == 0)
            {
                return Ok("actor_required", "Aktørkrav på samlekonti", "Debitor-/kreditor-samlekonti kræver aktør.");
            }
            return Warning("actor_required", "Aktørkrav på samlekonti",
                $"{unprotected.Count} samlekonto(r) kræver IKKE aktør — kan bogføres direkte uden kunde/leverandør. Bør sættes til 'Er kunde/leverandør påkrævet'.",
                unprotected);
        });
    }

    /// <summary>
    /// Checks that the default bank and cash accounts are real accounts with the
    /// suppress-VAT-on-contra-account flag set.
    /// </summary>
    private SetupCheckItem CheckBankSuppressVat(int ouId, IReadOnlyList<FinancialAccount> accounts)
    {
        return Safe("bank_suppress_vat", "Bank- og kassekonto – udelad moms ved modkonto", () =>
        {
            var setup = LoadFinancialSetup(ouId);
            if (setup == null)
            {
                return Missing("bank_suppress_vat", "Bank- og kassekonto – udelad moms ved modkonto",
                    "Ingen finansopsætning på OU'et.");
            }

            var issues = new List<string>();
            var ok = new List<string>();
            foreach (var (id, label) in new[]
            {
                (setup.DefaultBankFinancialAccountId, "Standard bankkonto"),
                (setup.DefaultCashFinancialAccountId, "Standard kassekonto")
            })
            {
                // Unlike the actor check, an id that matches no account is reported as "not set",
                // whether it is zero or points to a missing account.
                var account = accounts.FirstOrDefault(it => it.Id == id);
                if (account == null)
                {
                    issues.Add($"{label} er ikke sat.");
                    continue;
                }
                // The error-account test runs before the flag test, so an error account is
                // reported as such whatever its flag says.
                if (IsErrorAccount(account))
                {
                    issues.Add($"{label} er fejlkontoen {account.Number} {account.DisplayName}: sæt den rigtige bank-/kassekonto.");
                }
                else if (!account.SuppressVatIfContraAccount)
                {
                    issues.Add($"{label} ({account.Number} {account.DisplayName}) mangler 'udelad moms på posteringslinjen ved modkonto'.");
                }
                else
                {
                    ok.Add($"{account.Number} {account.DisplayName}");
                }
            }
            // Both accounts passed; for example "1000 Bank og 1010 Kasse har ...". With issues,
            // the ok list is dropped entirely.
            if (issues.Count == 0)
            {
                return Ok("bank_suppress_vat", "Bank- og kassekonto – udelad moms ved modkonto",
                    $"{string.Join(" og ", ok)} har 'udelad moms ved modkonto'.");
            }
            // All issue sentences are joined with spaces into one message, without detail lines.
            return Warning("bank_suppress_vat", "Bank- og kassekonto – udelad moms ved modkonto",
                string.Join(" ", issues));
        });
    }

    /// <summary>
    /// Finds error or mock accounts that still allow normal bookings, and error-account slots that
    /// the finance setup leaves empty.
    /// </summary>
    private SetupCheckItem CheckErrorAccounts(int ouId, IReadOnlyList<FinancialAccount> accounts)
    {
        return Safe("error_accounts", "Fejl-/mock-konti", () =>
        {
            // A missing setup does not end the check here. The null-conditional accesses make both
            // ids null, so both slots are reported as unnamed.
            var setup = LoadFinancialSetup(ouId);
            var named = new[] { setup?.ErrorBalanceAccountId, setup?.ErrorProfitAndLossAccountId };
            // An account is counted when the setup names it as an error account or when it passes
            // the number-and-name test. In either case it must also have BookingMode Allow.
            var errorAccounts = accounts.Where(it => named.Contains(it.Id) || IsErrorAccount(it))
                                        .Where(it => it.BookingMode == FinancialAccountBookingMode.Allow)
                                        .Select(it => $"{it.Number} {it.DisplayName}")
                                        .ToList();
            // Fejlkonti som finansopsætningen ikke angiver.
            var unnamed = new[] { ("Fejlkonto (balance)", setup?.ErrorBalanceAccountId), ("Fejlkonto (resultat)", setup?.ErrorProfitAndLossAccountId) }
                          .Where(it => it.Item2 == null)
                          .Select(it => it.Item1)
                          .ToList();

            // Ok requires both error slots to be set and no error account open for booking.
            if (errorAccounts.Count == 0 && unnamed.Count == 0)
            {
                return Ok("error_accounts", "Fejl-/mock-konti",
                    "Fejlkontiene er angivet i finansopsætningen, og ingen fejl-/mock-konti tillader normale posteringer.");
            }

            // One sentence is built for each problem found, then all are joined into a single
            // warning message.
            var gave = new List<string>();
            if (unnamed.Count > 0)
            {
                gave.Add($"Finansopsætningen angiver ikke {string.Join(" og ", unnamed)}: så kan Misavia ikke se, at fx 999999 er en fejlkonto, og afviser ikke kategorier og betalingsmuligheder, der peger på den.");
            }
            if (errorAccounts.Count > 0)
            {
                gave.Add($"{errorAccounts.Count} fejl-/mock-konto(r) tillader normale posteringer — bør sættes til 'Forhindr'.");
            }
            // The details list the error accounts open for booking, as "number name".
            return Warning("error_accounts", "Fejl-/mock-konti", string.Join(" ", gave), errorAccounts);
        });
    }

    // ---------- Rapportering ----------

    private SetupCheckItem CheckAccountGroupMapping(int ouId, IReadOnlyList<FinancialAccount> accounts)
    {
        // En hovedkonto med bogført saldo men ingen kontogruppe står ikke i NOGEN balanceopstilling.
        return Safe("account_group_mapping", "Kontogruppe-mapping (PowerBI)", () =>
        {
            // A missing IMisaviaOperations is turned into an exception on purpose, so Safe
            // reports this single check as not examinable instead of passing it.
            var rows = _modelController.TryResolve<IMisaviaOperations>()?.GetAccountGroupMappingCoverage(ouId)
                       ?? throw new InvalidOperationException("data-agenten er ikke forbundet til Misavia-værten");

            // These are the rows whose account group was not recognised.
            var unmapped = rows.Where(it => !it.IsMapped).ToList();
            // Within the unmapped rows, only those with bookings make the warning critical.
            var yearless = unmapped.Where(it => it.HasBookings).ToList();
            // An empty coverage result also gives Ok, with the text reading "Alle 0".
            if (rows.Count == 0 || unmapped.Count == 0)
            {
                return Ok("account_group_mapping", "Kontogruppe-mapping (PowerBI)",
                    $"Alle {rows.Count} aggregerede hovedkonti er genkendt (danske og engelske DK-kontogrupper).");
            }

            // The group names of the unmapped accounts with bookings are joined with commas into
            // the critical message.
            var unknown = string.Join(", ", yearless.Select(it => it.GroupName));
            // Unmapped rows without bookings give a mild warning. Any unmapped row with bookings
            // switches to the critical text naming those groups.
            return Warning("account_group_mapping", "Kontogruppe-mapping (PowerBI)",
                yearless.Count == 0
                    ? $"{unmapped.Count} af {rows.Count} aggregerede hovedkonti har sort kontogruppe og ingen bogført saldo — påvirker ingen rapport i dag."
                    : $"KRITISK: {yearless.Count} af {rows.Count} aggregerede hovedkonti har SORT kontogruppe og bærer en bogført saldo ({unknown}) — de tilhører ingen balanceopstilling, så rapporterne faktura-PowerBI og PBI Fin.rapport tager dem ikke med, så længe hullet står (kundesag 2, Lindholm Handel 2024 — 180 DKK bogført, 0 rubrikker). Sæt en kontogruppe der kender kontoens rigtige kategori (typisk 'Nul' eller 'Drikkevare'); ingen kode kan sige hvilken kategori kontoen hører under.");
        });
    }

    // ---------- hjælpere ----------

    private static bool IsErrorAccount(FinancialAccount account) => IsErrorAccount(account.Number, account.DisplayName);

    // En fejlkonto har "99" i kontonummeret og "fejl" eller "mock" i navnet.
    internal static bool IsErrorAccount(int number, string? displayName)
    {
        // The number is formatted with the invariant culture, and "99" may appear anywhere in it.
        // For example, 4990 passes the number test but 4900 does not, and the name test must also
        // match.
        return number.ToString(CultureInfo.InvariantCulture).Contains("99")
               && (Contains(displayName, "fejl") || Contains(displayName, "mock"));
    }
}
