/*
 * Brings an environment's custom fields and survey types in line with a setup definition, and
 * reports each step as a plan item, warning or error. Apply opens a token scope for the active
 * session and loads the existing fields, survey types and valid field types. It then validates the
 * definition against them, creates the missing fields, and finally creates or extends survey
 * types, stopping before the next stage whenever errors have been collected. A name-to-id field
 * map is passed from field creation into the survey-type stage, where it supplies the field ids
 * for new questions. With dry run on, the same plan is built but no create or update call is made.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai.SurveySetup;

/// <summary>
/// Applies a <see cref="SurveySetupDefinition"/> to the environment through the Financial
/// service clients: create the custom fields (with their option items), then the survey
/// types with their questions and layout.
///
/// Questions carry an explicit <c>Uuid</c> in the add commands, so layout positions
/// reference real questions.
/// </summary>
public sealed class SurveySetupApplier
{
    /// <summary>
    /// Source of the active session token and of the service clients resolved at each stage.
    /// </summary>
    private readonly ModelController _modelController;

    public SurveySetupApplier(ModelController modelController)
    {
        _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
    }

    /// <summary>
    /// Produces the plan and, when <paramref name="dryRun"/> is false, executes it.
    /// </summary>
    public SurveySetupPlan Apply(SurveySetupDefinition definition, bool dryRun)
    {
        if (definition == null)
        {
            throw new ArgumentNullException(nameof(definition));
        }

        // These three lists are filled by the stages below and returned as they stand, so a plan
        // that stops early still reports every item and message gathered up to that point.
        List<SurveyPlanItem> items = new();
        List<string> warnings = new();
        List<string> errors = new();

        // All service calls, including the reads in LoadState, run inside this token scope for the
        // active session; the scope ends when the plan is returned.
        using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
        {
            SurveySetupState state = LoadState();
            // Seeded with the ids of fields that already exist; ApplyFields adds the ids of fields
            // it creates, and ApplySurveyTypes looks up question field ids here. Case is ignored,
            // so 'Temp' and 'temp' share one entry.
            Dictionary<string, int> fieldIds = new(StringComparer.OrdinalIgnoreCase);
            foreach (ExistingField existing in state.FieldsBySystemName.Values)
            {
                fieldIds[existing.SystemName] = existing.Id;
            }

            // Validation runs in dry run too; any error here returns a plan with no items, before
            // any field is created.
            ValidateDefinition(definition, state, warnings, errors);
            if (errors.Count > 0)
            {
                return new SurveySetupPlan { DryRun = dryRun, Items = items, Warnings = warnings, Errors = errors };
            }

            // A failed field creation stops here, so no survey type is built on a field that is
            // missing. In dry run this step adds no errors.
            ApplyFields(definition, state, dryRun, fieldIds, items, errors);
            if (errors.Count > 0)
            {
                return new SurveySetupPlan { DryRun = dryRun, Items = items, Warnings = warnings, Errors = errors };
            }

            // Errors in this stage do not stop it: each survey type is handled on its own, and
            // every failure is collected into the returned plan.
            ApplySurveyTypes(definition, state, dryRun, fieldIds, items, warnings, errors);
            return new SurveySetupPlan { DryRun = dryRun, Items = items, Warnings = warnings, Errors = errors };
        }
    }

    /// <summary>
    /// Creates the fields that do not exist yet. Existing fields are reused as-is: their
    /// type and options are never altered here.
    /// </summary>
    private void ApplyFields(
        SurveySetupDefinition definition,
        SurveySetupState state,
        bool dryRun,
        Dictionary<string, int> fieldIds,
        List<SurveyPlanItem> items,
        List<string> errors)
    {
        IFinancialCustomFieldApiServiceClient fieldClient =
            _modelController.Resolve<IFinancialCustomFieldApiServiceClient>();

        foreach (SurveyFieldDefinition field in definition.Fields)
        {
            // Lookup ignores case, since the state map is built with OrdinalIgnoreCase; an
            // existing field's id is already in fieldIds, so nothing more is needed for it.
            if (state.FieldsBySystemName.TryGetValue(field.SystemName, out ExistingField existing))
            {
                items.Add(new SurveyPlanItem(
                    SurveyPlanActionKind.ReuseField,
                    field.SystemName,
                    $"Reusing existing field (type {existing.FieldTypeSystemName})."));
                continue;
            }

            // Null options count as zero; an Options field without options has already been
            // rejected by validation before this point.
            int optionCount = field.Options?.Count ?? 0;
            items.Add(new SurveyPlanItem(
                SurveyPlanActionKind.CreateField,
                field.SystemName,
                string.Equals(field.FieldType, "Options", StringComparison.OrdinalIgnoreCase)
                    ? $"Create {field.FieldType} field '{field.DisplayName}' with {optionCount} option(s)."
                    : $"Create {field.FieldType} field '{field.DisplayName}'."));

            // In dry run no id is added, so fieldIds holds only existing fields; the survey-type
            // stage looks up ids only when not in dry run.
            if (dryRun)
            {
                continue;
            }

            // The options go in as model updates inside the create command, so the field and its
            // option items are sent in one call.
            CreateFinancialCustomFieldCommand command = new CreateFinancialCustomFieldCommand
            {
                SystemName = field.SystemName,
                DisplayName = field.DisplayName,
                FieldTypeSystemName = field.FieldType,
                ModelUpdates = BuildOptionUpdates(field),
            };

            Qualara.Core.Contract.Api.Response.Response<int> response = fieldClient.CreateFinancialCustomField(command);
            if (response.IsFailed)
            {
                // A failed creation is recorded and the loop goes on, so every field is tried and
                // each failure reported; Apply then stops before survey types.
                errors.Add($"Field '{field.SystemName}' could not be created: {DescribeError(response)}");
                continue;
            }

            // The new id is stored under the definition's SystemName, which is how new questions
            // find their EavFieldId later.
            fieldIds[field.SystemName] = response.UnwrapValue();
        }
    }

    /// <summary>
    /// Builds option-item updates in definition order, numbering Order from zero: options A, B, C
    /// get orders 0, 1, 2. A non-Options field, or one with null options, gets an empty list, which
    /// is how options declared on other field types end up ignored.
    /// </summary>
    private static List<IModelUpdateContract<IDataField>> BuildOptionUpdates(SurveyFieldDefinition field)
    {
        List<IModelUpdateContract<IDataField>> updates = new();
        if (!string.Equals(field.FieldType, "Options", StringComparison.OrdinalIgnoreCase) || field.Options == null)
        {
            return updates;
        }

        int order = 0;
        foreach (SurveyOptionDefinition option in field.Options)
        {
            updates.Add(new AddEavOptionFieldModelUpdate
            {
                SystemName = option.SystemName,
                DisplayName = option.DisplayName,
                Order = order++,
            });
        }

        return updates;
    }

    private void ApplySurveyTypes(
        SurveySetupDefinition definition,
        SurveySetupState state,
        bool dryRun,
        Dictionary<string, int> fieldIds,
        List<SurveyPlanItem> items,
        List<string> warnings,
        List<string> errors)
    {
        ISurveyTypeApiServiceClient surveyClient = _modelController.Resolve<ISurveyTypeApiServiceClient>();

        // Field-id -> field-SystemName map for resolving questions of type-local fields.
        Dictionary<int, string> fieldSystemNameById = new();
        // Existing fields first, then fieldIds, which holds existing plus newly created fields; an
        // existing id maps to the same name in both, so the second pass only adds the new fields.
        foreach (ExistingField existing in state.FieldsBySystemName.Values)
        {
            fieldSystemNameById[existing.Id] = existing.SystemName;
        }

        foreach (KeyValuePair<string, int> created in fieldIds)
        {
            fieldSystemNameById[created.Value] = created.Key;
        }

        foreach (SurveyTypeDefinition type in definition.SurveyTypes)
        {
            // Existence is decided from the state loaded at the start of Apply, matching
            // SystemName without regard to case.
            bool exists = state.SurveyTypeIdsBySystemName.TryGetValue(type.SystemName, out int existingTypeId);

            // Read the existing type's questions and layout once: they decide which questions
            // already exist, and they seed the layout we write back so that what is already
            // placed is kept.
            ExistingTypeState existingType = exists ? LoadExistingType(surveyClient, existingTypeId, fieldSystemNameById) : null;
            // A new type has no questions yet, so the shared empty map is used and every question
            // is treated as new.
            IReadOnlyDictionary<string, Guid> existingQuestionUuids =
                existingType?.QuestionUuidByFieldSystemName ?? EmptyUuidMap;

            Dictionary<string, Guid> uuidByField = new(StringComparer.OrdinalIgnoreCase);
            List<SurveyQuestionDefinition> newQuestions = new();
            int alreadyPresent = 0;
            foreach (SurveyQuestionDefinition question in type.Questions)
            {
                // A question whose field already backs a question on the type keeps that
                // question's Uuid and is not added again. Example: a type with questions for
                // fields A and B, and a definition asking for B and C, gives alreadyPresent 1 and
                // one new question, for C.
                if (existingQuestionUuids.TryGetValue(question.FieldSystemName, out Guid existingUuid))
                {
                    uuidByField[question.FieldSystemName] = existingUuid;
                    alreadyPresent++;
                }
                else
                {
                    // Explicit Uuid: the layout needs it.
                    uuidByField[question.FieldSystemName] = Guid.NewGuid();
                    newQuestions.Add(question);
                }
            }

            items.Add(exists
                ? new SurveyPlanItem(
                    SurveyPlanActionKind.ExtendSurveyType,
                    type.SystemName,
                    $"Extend existing survey type: add {newQuestions.Count} question(s), {alreadyPresent} already present.")
                : new SurveyPlanItem(
                    SurveyPlanActionKind.CreateSurveyType,
                    type.SystemName,
                    $"Create survey type '{type.DisplayName}' with {newQuestions.Count} question(s)."));

            // The layout plan item is built in dry run too and reflects only the definition's
            // layout; with no layout it adds a warning and returns null.
            SurveyPlanItem layoutPlanItem = BuildLayoutPlanItem(type, warnings);
            if (layoutPlanItem != null)
            {
                items.Add(layoutPlanItem);
            }

            // Dry run ends each type here, after its plan items, so no survey-type client calls
            // are made.
            if (dryRun)
            {
                continue;
            }

            List<IModelUpdateContract<SurveyType>> questionUpdates = new();
            foreach (SurveyQuestionDefinition question in newQuestions)
            {
                // fieldIds holds existing fields and those created in ApplyFields; a question
                // whose field has no id is reported and left out of the updates, while the other
                // questions go ahead.
                if (!fieldIds.TryGetValue(question.FieldSystemName, out int eavFieldId))
                {
                    errors.Add($"Survey type '{type.SystemName}': field '{question.FieldSystemName}' has no id after creation.");
                    continue;
                }

                // The Uuid generated above is sent, so the layout built later can reference this
                // question without reading it back.
                questionUpdates.Add(new AddSurveyQuestionUpdate
                {
                    EavFieldId = eavFieldId,
                    Uuid = uuidByField[question.FieldSystemName].ToOptional(),
                    IsMandatory = question.IsMandatory.ToOptional(),
                });
            }

            int surveyTypeId;
            if (!exists)
            {
                // The copy holds the question updates first and the display-name and printing
                // change last; all of them go with the create command in one call.
                List<IModelUpdateContract<SurveyType>> updates = new(questionUpdates)
                {
                    new ChangeSurveyTypeModelUpdate
                    {
                        DisplayName = type.DisplayName.ToOptional(),
                        IsPrintingSupported = type.IsPrintingSupported.ToOptional(),
                    },
                };

                Qualara.Core.Contract.Api.Response.Response<CreateResult> createResponse = surveyClient.CreateSurveyType(
                    new CreateSurveyTypeCommand
                    {
                        SystemName = type.SystemName,
                        DisplayName = type.DisplayName,
                        ModelUpdates = updates,
                    });
                if (createResponse.IsFailed)
                {
                    errors.Add($"Survey type '{type.SystemName}' could not be created: {DescribeError(createResponse)}");
                    // A failed create yields no type id, so the layout step is skipped for this
                    // type and the loop moves to the next one.
                    continue;
                }

                surveyTypeId = createResponse.UnwrapValue().Id;
            }
            else
            {
                surveyTypeId = existingTypeId;
                // An existing type whose questions are all present gets no question update call;
                // its layout is still written below.
                if (questionUpdates.Count > 0)
                {
                    Qualara.Core.Contract.Api.Response.Response<Unit> updateResponse = surveyClient.UpdateSurveyType(
                        new UpdateSurveyTypeCommand
                        {
                            EntityId = surveyTypeId,
                            ModelUpdates = questionUpdates,
                        });
                    if (updateResponse.IsFailed)
                    {
                        errors.Add($"Questions for survey type '{type.SystemName}' could not be added: {DescribeError(updateResponse)}");
                        // If adding the questions fails, the new Uuids are not on the type, so the
                        // layout write is skipped for this type.
                        continue;
                    }
                }
            }

            // existingType is null for a newly created type, so this check applies only to
            // extended types whose layout read failed. Writing then would replace a layout that
            // was never read, so the write is skipped; the error is added only when the definition
            // asked for a layout.
            if (existingType != null && existingType.QuestionPositions == null)
            {
                if (type.Layout is { Count: > 0 })
                    errors.Add($"Layout for survey type '{type.SystemName}' could not be read, so it was not set.");
                continue;
            }

            // Layout positions may reference every question the type has, not only the
            // ones named in the definition.
            Dictionary<string, Guid> layoutUuids = new(existingQuestionUuids, StringComparer.OrdinalIgnoreCase);
            // Definition entries overwrite existing ones for the same field name, so new questions
            // get the Uuids generated above.
            foreach (KeyValuePair<string, Guid> entry in uuidByField)
            {
                layoutUuids[entry.Key] = entry.Value;
            }

            // existingType is null for a new type, so its layout starts empty; a null result means
            // no question could be positioned and nothing is written.
            SetSurveyTypeLayoutUpdate layoutUpdate = BuildLayoutUpdate(type, layoutUuids, existingType, warnings);
            if (layoutUpdate != null)
            {
                // The layout is sent as a separate update after the questions exist, since its
                // positions reference question Uuids.
                Qualara.Core.Contract.Api.Response.Response<Unit> layoutResponse = surveyClient.UpdateSurveyType(
                    new UpdateSurveyTypeCommand
                    {
                        EntityId = surveyTypeId,
                        ModelUpdates = new List<IModelUpdateContract<SurveyType>> { layoutUpdate },
                    });
                if (layoutResponse.IsFailed)
                {
                    // A layout failure is only reported; the type and its questions stay as
                    // created or extended.
                    errors.Add($"Layout for survey type '{type.SystemName}' could not be set: {DescribeError(layoutResponse)}");
                }
            }
        }
    }

    /// <summary>
    /// What a survey type already has: which question Uuid belongs to which field, and the
    /// placements and headers already on the print layout. A layout write replaces the whole
    /// layout, so an extend run reads these and carries them forward.
    /// </summary>
    private SurveySetupApplier.ExistingTypeState LoadExistingType(
        ISurveyTypeApiServiceClient surveyClient,
        int typeId,
        IReadOnlyDictionary<int, string> fieldSystemNameById)
    {
        Dictionary<string, Guid> uuidByField = new(StringComparer.OrdinalIgnoreCase);

        Qualara.Core.Contract.Api.Response.Response<GetResult<SurveyType>> typeResponse = surveyClient.GetSurveyType(
            new GetSurveyTypeRequest { Id = typeId });
        // A failed type read leaves the Uuid map empty, so ApplySurveyTypes treats each definition
        // question of this type as new.
        if (!typeResponse.IsFailed)
        {
            // A null type or a null question list leaves the map empty.
            SurveyType type = typeResponse.UnwrapValue().GetValueOrDefault();
            if (type?.Questions != null)
            {
                foreach (SurveyQuestion question in type.Questions)
                {
                    // A field of a type other than DataField yields no SystemName here and is
                    // resolved through the field map below, if at all.
                    string systemName = (question.EavField as DataField)?.SystemName;

                    // Type-local fields may come without a SystemName; resolve them through
                    // the field map we fetched.
                    if (string.IsNullOrEmpty(systemName) && fieldSystemNameById.TryGetValue(question.EavFieldId, out string resolved))
                    {
                        systemName = resolved;
                    }

                    // Questions whose field name cannot be found are left out of the map, so they
                    // cannot be matched by name; their existing placements are still carried over
                    // by Uuid below.
                    if (!string.IsNullOrEmpty(systemName))
                    {
                        uuidByField[systemName] = question.Uuid;
                    }
                }
            }
        }

        List<SurveyLayoutQuestionPositionSource> questionPositions = new();
        List<SurveyLayoutRichTextPositionSource> richTextPositions = new();

        Qualara.Core.Contract.Api.Response.Response<GetResult<SurveyLayout>> layoutResponse = surveyClient.GetSurveyTypeLayout(
            new GetSurveyTypeLayoutRequest { SurveyTypeId = typeId });
        if (!layoutResponse.IsFailed)
        {
            SurveyLayout existingLayout = layoutResponse.UnwrapValue().GetValueOrDefault();
            if (existingLayout != null)
            {
                // A null list of positions is read as empty.
                foreach (SurveyLayoutQuestionPosition position in existingLayout.QuestionPositions ?? new List<SurveyLayoutQuestionPosition>())
                {
                    // Only placements with both a question Uuid and a position are kept; the
                    // others are not carried into the rewritten layout.
                    if (position.SurveyQuestionUuid.HasValue && position.Position != null)
                    {
                        questionPositions.Add(new SurveyLayoutQuestionPositionSource
                        {
                            Position = position.Position,
                            QuestionUuid = position.SurveyQuestionUuid.Value,
                        });
                    }
                }

                foreach (SurveyLayoutRichTextPosition header in existingLayout.RichTextPositions ?? new List<SurveyLayoutRichTextPosition>())
                {
                    // Headers without a position are not carried forward.
                    if (header.Position != null)
                    {
                        richTextPositions.Add(new SurveyLayoutRichTextPositionSource
                        {
                            Position = header.Position,
                            RichText = header.RichText,
                        });
                    }
                }
            }
        }

        // Null positions mark a layout that could not be read.
        return layoutResponse.IsFailed
            ? new SurveySetupApplier.ExistingTypeState(uuidByField, null, null)
            : new SurveySetupApplier.ExistingTypeState(uuidByField, questionPositions, richTextPositions);
    }

    /// <summary>
    /// Shared empty map for new types; it is only ever read.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, Guid> EmptyUuidMap =
        new Dictionary<string, Guid>();

    /// <summary>
    /// The layout part of a survey type, as its own plan item.
    /// </summary>
    private static SurveyPlanItem BuildLayoutPlanItem(SurveyTypeDefinition type, List<string> warnings)
    {
        // Null and empty layouts are treated alike: a warning and no plan item.
        if (type.Layout == null || type.Layout.Count == 0)
        {
            warnings.Add($"Survey type '{type.SystemName}' has no layout — fields will not be positioned on the print.");
            return null;
        }

        // Kinds are matched ignoring case; an item of any other kind is counted in neither total,
        // though BuildLayoutUpdate treats every non-header item as a question.
        int questionCount = type.Layout.Count(item =>
            string.Equals(item.Kind, "question", StringComparison.OrdinalIgnoreCase));
        int headerCount = type.Layout.Count(item =>
            string.Equals(item.Kind, "header", StringComparison.OrdinalIgnoreCase));

        return new SurveyPlanItem(
            SurveyPlanActionKind.SetLayout,
            type.SystemName,
            $"Set layout: {questionCount} positioned question(s), {headerCount} section header(s).");
    }

    /// <summary>
    /// Merges the existing layout with the definition's layout into one full replacement. Question
    /// positions are keyed by Uuid, so a definition item for a question that is already placed
    /// moves it rather than adding a second placement; headers are kept once per text and cell.
    /// Returns null, with a warning, when no question ends up positioned, even if there are
    /// headers.
    /// </summary>
    private static SetSurveyTypeLayoutUpdate BuildLayoutUpdate(
        SurveyTypeDefinition type,
        IReadOnlyDictionary<string, Guid> uuidByField,
        SurveySetupApplier.ExistingTypeState existing,
        List<string> warnings)
    {
        Dictionary<Guid, SurveyLayoutQuestionPositionSource> questionPositions = new();
        List<SurveyLayoutRichTextPositionSource> richTextPositions = new();
        HashSet<string> seenHeaders = new(StringComparer.Ordinal);

        // Seed with what the type already has laid out: the layout update replaces the
        // whole layout, so anything not carried forward would be lost on an extend run.
        if (existing != null)
        {
            // existing arrives here only with readable positions, because the caller skips the
            // layout when QuestionPositions is null, so these loops need no null check.
            foreach (SurveyLayoutQuestionPositionSource position in existing.QuestionPositions)
            {
                questionPositions[position.QuestionUuid] = position;
            }

            foreach (SurveyLayoutRichTextPositionSource header in existing.RichTextPositions)
            {
                // Duplicate headers already on the live layout are collapsed to one by the same
                // key.
                if (seenHeaders.Add(HeaderKey(header.RichText, header.Position)))
                {
                    richTextPositions.Add(header);
                }
            }
        }

        foreach (SurveyLayoutItemDefinition layoutItem in type.Layout ?? Enumerable.Empty<SurveyLayoutItemDefinition>())
        {
            // Spans of zero or less become 1: a ColumnSpan of 0 and a RowSpan of 3 give a 1 by 3
            // cell. Column and Row are copied as given; validation only warns about columns
            // outside 0 to 23.
            SurveyItemPosition position = new SurveyItemPosition
            {
                Column = layoutItem.Column,
                Row = layoutItem.Row,
                ColumnSpan = layoutItem.ColumnSpan <= 0 ? 1 : layoutItem.ColumnSpan,
                RowSpan = layoutItem.RowSpan <= 0 ? 1 : layoutItem.RowSpan,
            };

            if (string.Equals(layoutItem.Kind, "header", StringComparison.OrdinalIgnoreCase))
            {
                // A section heading that groups the fields below it. A header that is
                // already present is not added again.
                if (seenHeaders.Add(HeaderKey(layoutItem.Text ?? "", position)))
                {
                    // A null text is both keyed and stored as an empty string.
                    richTextPositions.Add(new SurveyLayoutRichTextPositionSource
                    {
                        Position = position,
                        RichText = layoutItem.Text ?? "",
                    });
                }

                continue;
            }

            // Names are looked up in the case-insensitive map built by the caller; an item with a
            // null name, or naming a field that backs no question on the type, is skipped with a
            // warning.
            if (layoutItem.FieldSystemName != null && uuidByField.TryGetValue(layoutItem.FieldSystemName, out Guid uuid))
            {
                questionPositions[uuid] = new SurveyLayoutQuestionPositionSource
                {
                    Position = position,
                    QuestionUuid = uuid,
                };
            }
            else
            {
                warnings.Add($"Survey type '{type.SystemName}': layout item for '{layoutItem.FieldSystemName}' has no matching question and was skipped.");
            }
        }

        List<SurveyLayoutQuestionPositionSource> positions = questionPositions.Values.ToList();
        // Headers alone do not produce a layout: with no question positions nothing is written,
        // and the headers from this run are dropped with it.
        if (positions.Count == 0)
        {
            warnings.Add($"Survey type '{type.SystemName}': layout has no positioned questions — layout not set.");
            return null;
        }

        // RichTextPositions is always given, even when the list is empty.
        return new SetSurveyTypeLayoutUpdate
        {
            QuestionPositions = positions,
            RichTextPositions = ((IList<SurveyLayoutRichTextPositionSource>)richTextPositions).ToOptional(),
        };
    }

    // Section headers are keyed by text, column and row; the span is ignored.
    private static string HeaderKey(string text, SurveyItemPosition position)
    {
        // Example: text 'Checks' at column 2, row 5 gives the key 'Checks|2|5'; the same header in
        // that cell with another span gets the same key.
        return $"{text}|{position.Column}|{position.Row}";
    }

    /// <summary>
    /// Collects every problem rather than stopping at the first, so one run reports them all.
    /// Errors block Apply before any change; warnings only inform. Field names are compared
    /// ignoring case throughout.
    /// </summary>
    private void ValidateDefinition(
        SurveySetupDefinition definition,
        SurveySetupState state,
        List<string> warnings,
        List<string> errors)
    {
        // Names defined here count as available to questions even though their fields are created
        // only later.
        HashSet<string> definedFields = new(
            definition.Fields.Select(field => field.SystemName),
            StringComparer.OrdinalIgnoreCase);

        foreach (SurveyFieldDefinition field in definition.Fields)
        {
            // ValidFieldTypes comes from the environment's field type list; if that list is empty,
            // every field fails this check.
            if (!state.ValidFieldTypes.Contains(field.FieldType))
            {
                errors.Add(
                    $"Field '{field.SystemName}' has unknown field type '{field.FieldType}'.");
            }

            bool hasOptions = field.Options != null && field.Options.Count > 0;
            // Comparisons with "Options" here ignore case, like the type check above.
            if (string.Equals(field.FieldType, "Options", StringComparison.OrdinalIgnoreCase) && !hasOptions)
            {
                errors.Add($"Options field '{field.SystemName}' has no options.");
            }

            if (!string.Equals(field.FieldType, "Options", StringComparison.OrdinalIgnoreCase) && hasOptions)
            {
                warnings.Add($"Field '{field.SystemName}' is not an Options field but declares options — they will be ignored.");
            }
        }

        foreach (SurveyTypeDefinition type in definition.SurveyTypes)
        {
            // An EAV field has exactly one question per survey type, so the same field may
            // not be declared twice.
            System.Collections.Generic.HashSet<string> questionFields = new(StringComparer.OrdinalIgnoreCase);
            foreach (SurveyQuestionDefinition question in type.Questions)
            {
                // A question may use a field defined in this definition or one that already exists
                // in the environment.
                bool fieldExists = definedFields.Contains(question.FieldSystemName)
                    || state.FieldsBySystemName.ContainsKey(question.FieldSystemName);
                if (!fieldExists)
                {
                    errors.Add(
                        $"Survey type '{type.SystemName}' references unknown field '{question.FieldSystemName}'.");
                }

                // Example: questions on 'Temp' and 'temp' clash, because the set ignores case.
                if (!questionFields.Add(question.FieldSystemName))
                {
                    errors.Add(
                        $"Survey type '{type.SystemName}' uses field '{question.FieldSystemName}' for more than one "
                        + "question — a field can only back one question per type. Give each check point its own field.");
                }
            }

            // A layout item may name a question of this type or any existing environment field;
            // the latter passes validation but is only placed later if the type already has a
            // question for that field.
            HashSet<string> questionFieldNames = new(
                type.Questions.Select(question => question.FieldSystemName),
                StringComparer.OrdinalIgnoreCase);

            foreach (SurveyLayoutItemDefinition layoutItem in type.Layout ?? Enumerable.Empty<SurveyLayoutItemDefinition>())
            {
                // A header without text is only a warning, not an error.
                if (string.Equals(layoutItem.Kind, "header", StringComparison.OrdinalIgnoreCase))
                {
                    if (string.IsNullOrWhiteSpace(layoutItem.Text))
                    {
                        warnings.Add($"Survey type '{type.SystemName}' has a header layout item with no text.");
                    }
                }
                else if (layoutItem.FieldSystemName == null
                    || !(questionFieldNames.Contains(layoutItem.FieldSystemName) || state.FieldsBySystemName.ContainsKey(layoutItem.FieldSystemName)))
                {
                    warnings.Add(
                        $"Survey type '{type.SystemName}' positions '{layoutItem.FieldSystemName}' which is not one of its questions.");
                }

                // Column is checked for every item, headers included; the range 0 to 23 allows 24
                // columns. Row and spans are not checked here.
                if (layoutItem.Column < 0 || layoutItem.Column >= 24)
                {
                    warnings.Add($"Survey type '{type.SystemName}': layout column {layoutItem.Column} is outside 0..{23}.");
                }
            }
        }
    }

    /// <summary>The environment's EAV fields and existing survey types.</summary>
    public SurveySetupState LoadEnvironment()
    {
        // The same read as at the start of Apply, under its own token scope, with no validation
        // and no changes.
        using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
        {
            return LoadState();
        }
    }

    /// <summary>
    /// The three reads are independent of one another. A failed request is not reported and leaves
    /// its collection empty, so the caller sees an environment with no entries of that kind.
    /// </summary>
    private SurveySetupState LoadState()
    {
        IFinancialCustomFieldApiServiceClient fieldClient =
            _modelController.Resolve<IFinancialCustomFieldApiServiceClient>();
        ISurveyTypeApiServiceClient surveyClient =
            _modelController.Resolve<ISurveyTypeApiServiceClient>();

        Dictionary<string, ExistingField> fields = new(StringComparer.OrdinalIgnoreCase);

        Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<EavField>> fieldsResponse =
            fieldClient.GetFinancialEavFields(new GetFinancialEavFieldsRequest());
        if (!fieldsResponse.IsFailed)
        {
            foreach (EavField field in fieldsResponse.UnwrapValue())
            {
                // Only DataField entries with a non-blank SystemName are indexed; names that
                // differ only in case collapse into the last one read, and a field with no type
                // gets an empty type name.
                if (field is DataField dataField && !string.IsNullOrWhiteSpace(dataField.SystemName))
                {
                    fields[dataField.SystemName] = new ExistingField(
                        dataField.Id,
                        dataField.SystemName,
                        field.Type?.SystemName ?? "");
                }
            }
        }

        Dictionary<string, int> surveyTypes = new(StringComparer.OrdinalIgnoreCase);
        Qualara.Core.Contract.Api.Response.Response<GetListResult<SurveyType>> typesResponse =
            surveyClient.GetSurveyTypes(new GetSurveyTypesRequest());
        if (!typesResponse.IsFailed)
        {
            foreach (SurveyType type in typesResponse.UnwrapValue().Entities)
            {
                // Types are indexed by SystemName ignoring case; null entries and blank names are
                // skipped.
                if (type != null && !string.IsNullOrWhiteSpace(type.SystemName))
                {
                    surveyTypes[type.SystemName] = type.Id;
                }
            }
        }

        HashSet<string> validFieldTypes = new(StringComparer.OrdinalIgnoreCase);
        Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<
            Qualara.Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor>> typesResponse2 =
            fieldClient.GetFinancialCustomFieldTypes(new GetFinancialCustomFieldTypesRequest());
        if (!typesResponse2.IsFailed)
        {
            foreach (Qualara.Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor type in typesResponse2.UnwrapValue())
            {
                // Type names go into a case-insensitive set, so a definition's field type is
                // matched regardless of case.
                validFieldTypes.Add(type.SystemName);
            }
        }

        return new SurveySetupState
        {
            FieldsBySystemName = fields,
            SurveyTypeIdsBySystemName = surveyTypes,
            ValidFieldTypes = validFieldTypes,
        };
    }

    /// <summary>
    /// Falls back to 'unknown error' both when the error is null and when its ToString throws, so
    /// building a message does not throw.
    /// </summary>
    private static string DescribeError<T>(Qualara.Core.Contract.Api.Response.Response<T> response)
    {
        try
        {
            return response.Error?.ToString() ?? "unknown error";
        }
        catch
        {
            return "unknown error";
        }
    }

    /// <summary>
    /// Everything a survey type already has in place: which question backs which field and
    /// where things sit on the layout, so re-running an extend definition reuses the
    /// existing questions and preserves the live layout.
    /// </summary>
    private sealed record ExistingTypeState(
        IReadOnlyDictionary<string, Guid> QuestionUuidByFieldSystemName,
        IReadOnlyList<SurveyLayoutQuestionPositionSource> QuestionPositions,
        IReadOnlyList<SurveyLayoutRichTextPositionSource> RichTextPositions);
}
