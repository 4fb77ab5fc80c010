/*
 * Builds the status items for the finance setup checks, and shows or changes how product fields
 * map to DMR fields on serial-number templates. GetDmrFieldMapping only reads. SetDmrFieldMapping
 * checks each requested change and each new field. A valid request becomes a PlannedChange: a
 * description plus a deferred action that calls the attribute or template service. An invalid
 * request becomes a refusal message, and processing continues with the next one. Both lists go to
 * ApplyFinanceFix together with the dryRun flag. For a new field, the create action fills a
 * captured id that the later attach actions read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai
{
    public sealed partial class SetupAssistantTools : ISetupAssistantTools
    {
        /// <summary>
        /// Builds a warning whose message compares the error-account entries with the total, for
        /// example "3 af 10 …". The details list each error account with a prefix, followed by the
        /// caller's own details.
        /// </summary>
        private static SetupCheckItem WarnOnErrorAccounts(string area, string title, IReadOnlyList<string> onErrorAccount,
            int count, string what, IReadOnlyList<string> details)
        {
            return Warning(area, title,
                $"{onErrorAccount.Count} af {count} {what} står på en fejlkonto.",
                onErrorAccount.Select(it => "Fejlkonto: " + it).Concat(details).ToList());
        }

        /// <summary>
        /// Case-insensitive substring test; null text counts as no match instead of throwing.
        /// </summary>
        private static bool Contains(string text, string token)
        {
            return text != null && text.Contains(token, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Turns a missing amount into 0 so sums and comparisons can use plain decimals.
        /// </summary>
        private static decimal Nz(decimal? value)
        {
            return value ?? 0m;
        }

        /// <summary>
        /// Runs one check and does not let its exception escape. The full exception is logged with
        /// the area tag. The check becomes an item with status "unknown" whose message holds the
        /// lowercased title and the exception message.
        /// </summary>
        private SetupCheckItem Safe(string area, string title, Func<SetupCheckItem> check)
        {
            try
            {
                return check();
            }
            catch (Exception ex)
            {
                // The log entry keeps the whole exception, while the returned item shows only its
                // message.
                _modelController.Logger.Error($"[finance_check:{area}] {ex}");
                return new SetupCheckItem(area, title, "unknown",
                    $"Kunne ikke læse {title.ToLowerInvariant()} fra Sapera: {ex.Message}");
            }
        }

        /// <summary>
        /// Ok, Missing and Warning differ only in the status string they pass. Together with
        /// "unknown" from Safe, these are the statuses produced in this file.
        /// </summary>
        private static SetupCheckItem Ok(string area, string title, string message,
            IReadOnlyList<string> details = null)
        {
            return new SetupCheckItem(area, title, "ok", message, details);
        }

        private static SetupCheckItem Missing(string area, string title, string message,
            IReadOnlyList<string> details = null)
        {
            return new SetupCheckItem(area, title, "missing", message, details);
        }

        private static SetupCheckItem Warning(string area, string title, string message,
            IReadOnlyList<string> details = null)
        {
            return new SetupCheckItem(area, title, "warning", message, details);
        }

        public DmrMappingOverview GetDmrFieldMapping()
        {
            // The service calls inside run under the active session's token, and the scope ends
            // when the using block exits.
            using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
            {
                DmrData data = LoadDmrData();
                // Each serial template is described against the same loaded data, and the list is
                // sorted so templates with the most serial products come first.
                var templates = data.SerialTemplates
                    .Select(it => DescribeDmrTemplate(it, data))
                    .OrderByDescending(it => it.SerialProducts)
                    .ToList();
                // With 3 templates, of which 2 have the lookup active, the message reads "3
                // serienummer-skabelon(er); DMR-opslaget er aktivt på 2."
                string message = templates.Count == 0
                    ? "Ingen produktkategorier eller varer med serienummervarer har en serienummer-skabelon (instansskabelon)."
                    : $"{templates.Count} serienummer-skabelon(er); DMR-opslaget er aktivt på {templates.Count(it => it.LookupActive)}.";
                // When the product load stopped at DmrMaxProducts, a note is added so the
                // per-template counts are not read as complete.
                if (data.ProductsCapped)
                {
                    message += $" Kun de første {DmrMaxProducts} serienummervarer er talt med.";
                }
                // Each DMR field is listed with its value type and the attribute kinds that may
                // hold it, all as strings. The suggested system name and kind are included for
                // creating a new field.
                var fields = DmrFields.Select(it => new DmrFieldInfo(it.Kind.ToString(), it.Label, it.ValueType.ToString(),
                    AllowedAttributeKinds(it.ValueType).Select(kind => kind.ToString()).ToList(), it.Recommended,
                    it.SuggestedSystemName, it.SuggestedKind?.ToString())).ToList();
                return new DmrMappingOverview(message, templates, fields);
            }
        }

        /// <summary>
        /// Nothing is sent to the services here. Every accepted change is only planned, and every
        /// rejected one is recorded with a reason.
        /// </summary>
        public FinanceFixResult SetDmrFieldMapping(IReadOnlyList<DmrFieldMappingChange> changes,
            IReadOnlyList<DmrNewField> newFields, bool dryRun)
        {
            using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
            {
                var attributeClient = _modelController.Resolve<IProductAttributeApiServiceClient>();
                var templateClient = _modelController.Resolve<IProductTemplateApiServiceClient>();
                DmrData data = LoadDmrData();
                var refused = new List<string>();
                var planned = new List<PlannedChange>();

                foreach (DmrFieldMappingChange change in changes)
                {
                    // A null result is skipped without a message here; FindAttribute receives the
                    // refused list for its own reporting.
                    ProductAttribute attribute = FindAttribute(data.Attributes, change.Attribute, refused);
                    if (attribute == null)
                    {
                        continue;
                    }
                    string label = AttributeLabel(attribute);
                    DmrFieldSpec target = null;
                    // A clearing value leaves target null, so the planned change removes the
                    // attribute's DMR field.
                    if (!IsClear(change.DmrField))
                    {
                        target = FindDmrField(change.DmrField);
                        if (target == null)
                        {
                            refused.Add($"{label}: ukendt DMR-felt '{change.DmrField}'. Brug et af: {DmrFields.Select(it => it.Kind.ToString()).AsJoinedString(",")}.");
                            continue;
                        }
                        // The attribute's kind must be one of those allowed for the DMR field's
                        // value type, the same list shown by GetDmrFieldMapping.
                        if (!AllowedAttributeKinds(target.ValueType).Contains(attribute.Kind))
                        {
                            refused.Add($"{label}: et {attribute.Kind}-felt kan ikke tage DMR-feltet {target.Label} ({target.ValueType}); det kræver {AllowedAttributeKinds(target.ValueType).AsJoinedString(",")}.");
                            continue;
                        }
                    }
                    DmrFieldKind? newKind = target?.Kind;
                    // A change that would leave the mapping as it is, including clearing a field
                    // that has none, is refused instead of planned.
                    if (attribute.DmrFieldKind == newKind)
                    {
                        refused.Add($"{label}: har allerede {(target == null ? "intet DMR-felt" : "DMR-feltet " + target.Label)}.");
                        continue;
                    }
                    // The id is copied to a local so the deferred action captures a plain value
                    // instead of the attribute object.
                    int attributeId = attribute.Id;
                    // Finds templates that use this attribute but are not serial templates. The
                    // change still goes ahead; the description only warns that the DMR field does
                    // nothing there.
                    List<string> templateUsers = data.Templates
                        .Where(it => it.Attributes.Any(link => link.ProductAttributeId == attributeId)
                                     && !data.SerialTemplates.Contains(it.Id))
                        .Select(it => it.DisplayName ?? it.SystemName)
                        .ToList();
                    string warning = templateUsers.Count == 0 ? ""
                        : " (feltet bruges også på " + templateUsers.AsJoinedString(",") + ", som ikke er serienummer-skabeloner; dér gør DMR-feltet ingenting)";
                    // The description shows old → new. The update runs only when the change is
                    // applied, and EnsureSuccess turns a failed response into an exception.
                    planned.Add(new PlannedChange(
                        $"{label}: DMR-felt {DmrFieldLabel(attribute.DmrFieldKind)} → {DmrFieldLabel(newKind)}{warning}",
                        () => attributeClient.UpdateProductAttribute(new UpdateProductAttributeCommand
                        {
                            EntityId = attributeId,
                            ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductAttributeUpdateModel>>
                            {
                                new ChangeProductAttributeModelUpdate { DmrFieldKind = Optional.New(newKind) },
                            },
                        }).EnsureSuccess()));
                }

                // New fields are planned after all mapping changes, so their entries follow them
                // in the planned list.
                foreach (DmrNewField field in newFields)
                {
                    PlanNewDmrField(field, data, attributeClient, templateClient, planned, refused);
                }

                return ApplyFinanceFix("DMR-felter på serienummervarer", planned, refused, dryRun);
            }
        }

        /// <summary>
        /// Checks the DMR field, the system name and the kind. It then reuses an attribute with the
        /// same system name or plans to create one, and plans to attach it to each named serial
        /// template.
        /// </summary>
        private void PlanNewDmrField(DmrNewField field, DmrData data,
            IProductAttributeApiServiceClient attributeClient, IProductTemplateApiServiceClient templateClient,
            List<PlannedChange> planned, List<string> refused)
        {
            DmrFieldSpec spec = FindDmrField(field.DmrField);
            if (spec == null)
            {
                refused.Add("Nyt felt: ukendt DMR-felt '" + field.DmrField + "'.");
                return;
            }
            string systemName = field.SystemName?.Trim();
            // A blank or whitespace-only system name falls back to the spec's suggestion; if the
            // spec has none, the field is refused.
            systemName = systemName != null && systemName.Length > 0 ? systemName : spec.SuggestedSystemName;
            if (systemName == null)
            {
                refused.Add(spec.Label + ": giv et systemName til det nye felt.");
                return;
            }
            ProductAttributeKind kind;
            string kindText = field.Kind?.Trim();
            if (kindText != null && kindText.Length > 0)
            {
                // Enum.TryParse also accepts numeric text such as "99", which yields an undefined
                // value. IsDefined rejects that, while names match case-insensitively.
                if (!Enum.TryParse(kindText, true, out kind) || !Enum.IsDefined(typeof(ProductAttributeKind), kind))
                {
                    refused.Add(spec.Label + ": ukendt felttype '" + kindText + "'.");
                    return;
                }
            }
            else
            {
                // With no kind given, the spec's suggested kind is used, otherwise a default for
                // its value type.
                kind = spec.SuggestedKind ?? DefaultAttributeKind(spec.ValueType);
            }
            // This check applies to explicit and defaulted kinds alike.
            if (!AllowedAttributeKinds(spec.ValueType).Contains(kind))
            {
                refused.Add($"{spec.Label}: et {kind}-felt kan ikke tage DMR-feltet; det kræver {AllowedAttributeKinds(spec.ValueType).AsJoinedString(",")}.");
                return;
            }
            string displayName = field.DisplayName?.Trim();
            displayName = displayName != null && displayName.Length > 0 ? displayName : spec.Label;

            // An existing attribute is matched by system name, ignoring case.
            ProductAttribute existing = data.Attributes.FirstOrDefault(it =>
                string.Equals(it.SystemName, systemName, StringComparison.OrdinalIgnoreCase));
            // For a new field this stays null until the create action runs and assigns it. The
            // attach lambdas capture the variable itself, so they read the id set at run time.
            int? attributeId = existing?.Id;
            if (existing != null)
            {
                // An existing field of another kind is refused rather than converted.
                if (existing.Kind != kind)
                {
                    refused.Add($"{spec.Label}: feltet '{existing.SystemName}' findes allerede som {existing.Kind}, ikke {kind}.");
                    return;
                }
                // A field already bound to a different DMR field is refused. One already bound to
                // this DMR field needs no update and goes straight to attachment.
                if (existing.DmrFieldKind.HasValue && existing.DmrFieldKind != spec.Kind)
                {
                    refused.Add($"{spec.Label}: feltet '{existing.SystemName}' har allerede DMR-feltet {DmrFieldLabel(existing.DmrFieldKind)}.");
                    return;
                }
                if (existing.DmrFieldKind == null)
                {
                    int existingId = existing.Id;
                    planned.Add(new PlannedChange($"{AttributeLabel(existing)}: DMR-felt (intet) → {spec.Label}",
                        () => attributeClient.UpdateProductAttribute(new UpdateProductAttributeCommand
                        {
                            EntityId = existingId,
                            ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductAttributeUpdateModel>>
                            {
                                new ChangeProductAttributeModelUpdate { DmrFieldKind = Optional.New((DmrFieldKind?)spec.Kind) },
                            },
                        }).EnsureSuccess()));
                }
            }
            else
            {
                // Running this action stores the new attribute's id in attributeId for the attach
                // actions below.
                planned.Add(new PlannedChange(
                    $"Opret feltet '{displayName}' ({systemName}, {kind}) med DMR-feltet {spec.Label}",
                    () => attributeId = CreateDmrAttribute(attributeClient, systemName, spec, kind, displayName)));
            }

            // Names are trimmed, blanks are dropped, and duplicates are removed ignoring case; ["
            // A", "a", ""] becomes ["A"].
            List<string> templateNames = (field.Templates ?? Array.Empty<string>()).Select(it => it?.Trim())
                .Where(it => !string.IsNullOrEmpty(it)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            // This refusal does not remove the create or update already planned above.
            if (templateNames.Count == 0)
            {
                refused.Add(spec.Label + ": angiv hvilke serienummer-skabeloner feltet skal på.");
            }

            foreach (string templateName in templateNames)
            {
                List<ProductTemplate> matches = data.Templates.Where(it => Matches(templateName, it.DisplayName, it.SystemName)).ToList();
                // Each name must match exactly one template; zero or several matches are refused
                // with the count.
                if (matches.Count != 1)
                {
                    refused.Add(matches.Count == 0 ? "Skabelonen '" + templateName + "' findes ikke."
                        : "'" + templateName + "' passer på " + matches.Count + " skabeloner.");
                    continue;
                }
                ProductTemplate template = matches[0];
                string templateLabel = template.DisplayName ?? template.SystemName;
                // Only serial templates are accepted, since the DMR lookup reads only those.
                if (!data.SerialTemplates.Contains(template.Id))
                {
                    refused.Add("Skabelonen '" + templateLabel + "' er ikke serienummer-skabelon for nogen kategori eller vare; DMR-opslaget bruger den ikke.");
                    continue;
                }
                // Only an existing field can already be on the template; a field that is still to
                // be created cannot.
                if (existing != null && template.Attributes.Any(it => it.ProductAttributeId == existing.Id))
                {
                    refused.Add($"Skabelonen '{templateLabel}' har allerede feltet '{existing.SystemName}'.");
                    continue;
                }
                int templateId = template.Id;
                // If attributeId is still null at run time, 0 is passed and AttachDmrAttribute
                // refuses it.
                planned.Add(new PlannedChange($"Sæt feltet '{displayName}' på skabelonen '{templateLabel}'",
                    () => AttachDmrAttribute(templateClient, attributeId ?? 0, systemName, templateId, templateLabel)));
            }
        }

        /// <summary>Creates the product field bound to the DMR field; returns its id.</summary>
        private static int CreateDmrAttribute(IProductAttributeApiServiceClient attributeClient, string systemName, DmrFieldSpec spec,
            ProductAttributeKind kind, string displayName) =>
            attributeClient.CreateProductAttribute(new CreateProductAttributeCommand
            {
                SystemName = systemName,
                DisplayName = displayName,
                Kind = kind,
                IsEnabled = true,
                IsRequired = false,
                ModelUpdates = [new ChangeProductAttributeModelUpdate { DmrFieldKind = Optional.New((DmrFieldKind?)spec.Kind) }],
            }).UnwrapValue();

        /// <summary>
        /// Puts the field on the template. A new field's id (0 when planned) is set by its create change, which runs
        /// before the attachments.
        /// </summary>
        private static void AttachDmrAttribute(IProductTemplateApiServiceClient templateClient, int attributeId, string systemName,
            int templateId, string templateLabel)
        {
            // An id of 0 means no attribute id was assigned, so this throws instead of sending id
            // 0 to the template service.
            if (attributeId == 0)
                throw new InvalidOperationException($"Feltet '{systemName}' blev ikke oprettet, så det kan ikke sættes på skabelonen '{templateLabel}'.");
            templateClient.UpdateProductTemplate(new UpdateProductTemplateCommand
            {
                EntityId = templateId,
                ModelUpdates = [new AddProductTemplateAttributeModelUpdate { ProductAttributeId = attributeId }],
            }).EnsureSuccess();
        }
    }
}
