/*
 * Imports communication workflow types from an OLE DB source into the service through its API
 * client, by overriding the steps of the generic import base class. GetSourceList maps each record
 * into an ExternalCommunicationWorkflowType holding up to seven step column groups.
 * GetDestinationList fetches the enabled types, and both sides are keyed by SystemName. PersistNew
 * and PersistUpdated turn a source row into model updates through GetModelUpdates, which adds
 * workflow steps only when the modification info is marked new. Deletion always throws.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static Qualara.SyncTool.Actions.CommunicationWorkflowTypeImportAction.CommunicationWorkflowTypeImportAction;

namespace Qualara.SyncTool.Actions.CommunicationWorkflowTypeImportAction
{
	/// <summary>
	/// The source type is the flat row class below and the destination is the service's workflow
	/// type; the options are the base OLE DB ones, so nothing specific to workflow types is
	/// configured.
	/// </summary>
	public class CommunicationWorkflowTypesImport : BaseEntityImportV2<ExternalCommunicationWorkflowType, CommunicationWorkflowType, BaseModificationInfo, BaseOleDbImportOptions>
	{
		private readonly ICommunicationWorkflowTypeApiServiceClient _serviceTypeApiServiceClient;
		public CommunicationWorkflowTypesImport(ModelController modelController, BaseOleDbImportOptions importOptions)
			: base(modelController, importOptions)
		{
			// Resolved from the container at construction, so the client must be registered before
			// this import is created.
			_serviceTypeApiServiceClient = AppContainer.Resolve<ICommunicationWorkflowTypeApiServiceClient>();
		}

		protected override Dictionary<string, ExternalCommunicationWorkflowType> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
		{
			moreRows = false;
			// The callback maps one record into a fresh row object; the column names come from
			// constants of the statically imported action class.
			var sourceList = _oleDbDataRetriever.Process((IDataRecord reader, ExternalCommunicationWorkflowType externalCommunicationWorkflowType) =>
			{
				externalCommunicationWorkflowType.SystemName = reader.GetStringOrNull(SystemName);
				externalCommunicationWorkflowType.DisplayName = reader.GetStringOrNull(DisplayName);

				// StepPrefix is a format string taking the step number, so all six columns of a
				// step share one prefix and the suffix constants pick the field; steps 1 to 7
				// repeat the same pattern.
				string step1 = string.Format(StepPrefix, 1);
				externalCommunicationWorkflowType.Step1Description = reader.GetStringOrNull(step1 + Description);
				externalCommunicationWorkflowType.Step1EmailSubject = reader.GetStringOrNull(step1 + EmailSubject);
				externalCommunicationWorkflowType.Step1EmailBody = reader.GetStringOrNull(step1 + EmailBody);
				externalCommunicationWorkflowType.Step1SmsText = reader.GetStringOrNull(step1 + SmsText);
				// Price and span are read as nullable, so a missing value stays null here and
				// becomes 0 only when a step is built.
				externalCommunicationWorkflowType.Step1Price = reader.GetDecimalOrNull(step1 + Price);
				externalCommunicationWorkflowType.Step1Span = reader.GetIntOrNull(step1 + Span);

				string step2 = string.Format(StepPrefix, 2);
				externalCommunicationWorkflowType.Step2Description = reader.GetStringOrNull(step2 + Description);
				externalCommunicationWorkflowType.Step2EmailSubject = reader.GetStringOrNull(step2 + EmailSubject);
				externalCommunicationWorkflowType.Step2EmailBody = reader.GetStringOrNull(step2 + EmailBody);
				externalCommunicationWorkflowType.Step2SmsText = reader.GetStringOrNull(step2 + SmsText);
				externalCommunicationWorkflowType.Step2Price = reader.GetDecimalOrNull(step2 + Price);
				externalCommunicationWorkflowType.Step2Span = reader.GetIntOrNull(step2 + Span);

				string step3 = string.Format(StepPrefix, 3);
				externalCommunicationWorkflowType.Step3Description = reader.GetStringOrNull(step3 + Description);
				externalCommunicationWorkflowType.Step3EmailSubject = reader.GetStringOrNull(step3 + EmailSubject);
				externalCommunicationWorkflowType.Step3EmailBody = reader.GetStringOrNull(step3 + EmailBody);
				externalCommunicationWorkflowType.Step3SmsText = reader.GetStringOrNull(step3 + SmsText);
				externalCommunicationWorkflowType.Step3Price = reader.GetDecimalOrNull(step3 + Price);
				externalCommunicationWorkflowType.Step3Span = reader.GetIntOrNull(step3 + Span);

				string step4 = string.Format(StepPrefix, 4);
				externalCommunicationWorkflowType.Step4Description = reader.GetStringOrNull(step4 + Description);
				externalCommunicationWorkflowType.Step4EmailSubject = reader.GetStringOrNull(step4 + EmailSubject);
				externalCommunicationWorkflowType.Step4EmailBody = reader.GetStringOrNull(step4 + EmailBody);
				externalCommunicationWorkflowType.Step4SmsText = reader.GetStringOrNull(step4 + SmsText);
				externalCommunicationWorkflowType.Step4Price = reader.GetDecimalOrNull(step4 + Price);
				externalCommunicationWorkflowType.Step4Span = reader.GetIntOrNull(step4 + Span);

				string step5 = string.Format(StepPrefix, 5);
				externalCommunicationWorkflowType.Step5Description = reader.GetStringOrNull(step5 + Description);
				externalCommunicationWorkflowType.Step5EmailSubject = reader.GetStringOrNull(step5 + EmailSubject);
				externalCommunicationWorkflowType.Step5EmailBody = reader.GetStringOrNull(step5 + EmailBody);
				externalCommunicationWorkflowType.Step5SmsText = reader.GetStringOrNull(step5 + SmsText);
				externalCommunicationWorkflowType.Step5Price = reader.GetDecimalOrNull(step5 + Price);
				externalCommunicationWorkflowType.Step5Span = reader.GetIntOrNull(step5 + Span);

				string step6 = string.Format(StepPrefix, 6);
				externalCommunicationWorkflowType.Step6Description = reader.GetStringOrNull(step6 + Description);
				externalCommunicationWorkflowType.Step6EmailSubject = reader.GetStringOrNull(step6 + EmailSubject);
				externalCommunicationWorkflowType.Step6EmailBody = reader.GetStringOrNull(step6 + EmailBody);
				externalCommunicationWorkflowType.Step6SmsText = reader.GetStringOrNull(step6 + SmsText);
				externalCommunicationWorkflowType.Step6Price = reader.GetDecimalOrNull(step6 + Price);
				externalCommunicationWorkflowType.Step6Span = reader.GetIntOrNull(step6 + Span);

				string step7 = string.Format(StepPrefix, 7);
				externalCommunicationWorkflowType.Step7Description = reader.GetStringOrNull(step7 + Description);
				externalCommunicationWorkflowType.Step7EmailSubject = reader.GetStringOrNull(step7 + EmailSubject);
				externalCommunicationWorkflowType.Step7EmailBody = reader.GetStringOrNull(step7 + EmailBody);
				externalCommunicationWorkflowType.Step7SmsText = reader.GetStringOrNull(step7 + SmsText);
				externalCommunicationWorkflowType.Step7Price = reader.GetDecimalOrNull(step7 + Price);
				externalCommunicationWorkflowType.Step7Span = reader.GetIntOrNull(step7 + Span);

				// Every mapped record is returned as true; no row is filtered inside the callback.
				return true;
			}, out moreRows);
			// Duplicates are removed before ToDictionary, which throws on a repeated key; a row
			// whose SystemName is null would also make ToDictionary throw.
			sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);
			return sourceList.ToDictionary(GetSourceIdentifier, sl => sl);
		}

		protected override IList<CommunicationWorkflowType> GetDestinationList(HashSet<string> identifiersToFetch)
		{
			// Only enabled types are requested, so a disabled type with the same SystemName is not
			// in this list and is not matched against a source row.
			return _serviceTypeApiServiceClient
				.GetCommunicationWorkflowTypes(new GetCommunicationWorkflowTypesRequest
				{
					EnabledOptions = Optional.New(EnableStateOptions.Enabled),
				})
				.UnwrapValue();
		}

		protected override string GetDestinationIdentifier(CommunicationWorkflowType dest)
		{
			// Both sides are identified by SystemName, so source rows and existing types are
			// matched by that exact string.
			return dest.SystemName;
		}

		protected override string GetSourceIdentifier(ExternalCommunicationWorkflowType src)
		{
			return src.SystemName;
		}

		protected override void GetModificationInfo(ExternalCommunicationWorkflowType source, CommunicationWorkflowType destination, BaseModificationInfo baseModificationInfo)
		{
			// Only SystemName and DisplayName are compared; step fields are never checked, so a
			// change confined to step columns records no field modification here.
			baseModificationInfo.AddModificationInfo(SystemName, source.SystemName, destination.SystemName, true, null, false);
			baseModificationInfo.AddModificationInfo(DisplayName, source.DisplayName, destination.DisplayName, true, null, false);
		}

		protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCommunicationWorkflowType> source)
		{
			// One OperationResult per item is collected, keyed by SystemName.
			var operationResultsToFinish = new Dictionary<string, OperationResult>();
			foreach (var item in source)
			{
				var operationResult = new OperationResult();
				// Dictionary.Add throws on a repeated key, so two source items with the same
				// SystemName would stop the loop here.
				operationResultsToFinish.Add(item.SystemName, operationResult);
				var modelUpdates = new List<IModelUpdateContract<CommunicationWorkflowType>>();
				// A fresh modification info marked IsNew makes GetModelUpdates emit both the
				// properties update and the steps update.
				var modificationInfo = new BaseModificationInfo { Identifier = item.SystemName, IsNew = true };
				GetModelUpdates(item, modelUpdates, modificationInfo);
				// Each type is created with its own call, enabled and with manual approval
				// required; a failed call only records its error, and the loop goes on with the
				// next item.
				var result = _serviceTypeApiServiceClient.CreateCommunicationWorkflowType(new CreateCommunicationWorkflowTypeCommand
				{
					SystemName = item.SystemName,
					DisplayName = item.DisplayName,
					ModelUpdates = modelUpdates,
					IsEnabled = true,
					MessageApprovalPolicy = CommunicationWorkflowMessageApprovalPolicy.ManualApproveRequired,
				});
				if (result.IsFailed)
				{
					operationResult.Errors.Add(result.Error);
				}
			}


			return operationResultsToFinish;
		}

		private void GetModelUpdates(ExternalCommunicationWorkflowType source, List<IModelUpdateContract<CommunicationWorkflowType>> modelUpdates, BaseModificationInfo modificationInfo)
		{
			// The properties update goes first and is added for a new type, or for an existing one
			// whose DisplayName was flagged as modified; it always sets the type enabled.
			if (modificationInfo.IsNew || modificationInfo.IsFieldModified(DisplayName))
			{
				modelUpdates.Add(new ChangeWorkflowTypePropertiesUpdate
				{
					SystemName = Optional.New(source.SystemName),
					DisplayName = Optional.New(source.DisplayName),
					IsEnabled = Optional.New(true),
				});
			}

			// Steps are gathered from the seven groups in order and sent together as one update.
			List<CommunicationWorkflowStep> workFlowSteps = [];
			AddStepModelUpdateIfNeeded(source.Step1Description, source.Step1Price, source.Step1EmailSubject, source.Step1EmailBody, source.Step1SmsText, source.Step1Span, modificationInfo, workFlowSteps);
			AddStepModelUpdateIfNeeded(source.Step2Description, source.Step2Price, source.Step2EmailSubject, source.Step2EmailBody, source.Step2SmsText, source.Step2Span, modificationInfo, workFlowSteps);
			AddStepModelUpdateIfNeeded(source.Step3Description, source.Step3Price, source.Step3EmailSubject, source.Step3EmailBody, source.Step3SmsText, source.Step3Span, modificationInfo, workFlowSteps);
			AddStepModelUpdateIfNeeded(source.Step4Description, source.Step4Price, source.Step4EmailSubject, source.Step4EmailBody, source.Step4SmsText, source.Step4Span, modificationInfo, workFlowSteps);
			AddStepModelUpdateIfNeeded(source.Step5Description, source.Step5Price, source.Step5EmailSubject, source.Step5EmailBody, source.Step5SmsText, source.Step5Span, modificationInfo, workFlowSteps);
			AddStepModelUpdateIfNeeded(source.Step6Description, source.Step6Price, source.Step6EmailSubject, source.Step6EmailBody, source.Step6SmsText, source.Step6Span, modificationInfo, workFlowSteps);
			AddStepModelUpdateIfNeeded(source.Step7Description, source.Step7Price, source.Step7EmailSubject, source.Step7EmailBody, source.Step7SmsText, source.Step7Span, modificationInfo, workFlowSteps);
			// Skipping an empty list avoids sending a steps update when no group qualifies, which
			// includes every update where IsNew is false.
			if (workFlowSteps.Any())
			{
				modelUpdates.Add(new AddWorkflowStepsUpdate
				{
					WorkflowSteps = workFlowSteps,
				});
			}
		}

		/// <summary>
		/// A group counts only if description, email subject or SMS text has non-blank text; the
		/// email body alone does not count. For example, a group with only Step3EmailBody set adds
		/// nothing.
		/// </summary>
		private static void AddStepModelUpdateIfNeeded(string description, decimal? price, string emailSubject, string emailBody, string smsText, int? span, BaseModificationInfo modificationInfo, List<CommunicationWorkflowStep> workFlowSteps)
		{
			// Only for new workflows at this point
			if (string.IsNullOrWhiteSpace(description) && string.IsNullOrWhiteSpace(emailSubject) && string.IsNullOrWhiteSpace(smsText))
			{
				return;
			}
			if (modificationInfo.IsNew)
			{
				// Missing price and span default to 0, and the step is scheduled span months after
				// workflow initiation, so a span of 3 means three months; its on-done settings
				// start empty.
				var step = new CommunicationWorkflowStep
				{
					Description = description,
					Price = price ?? 0,
					OnDoneCommunicationSettings = new CommunicationSettings(),
					CommunicationSettings = new CommunicationSettings
					{
						EmailSubject = emailSubject,
						EmailBody = emailBody,
						SmsText = smsText,
					},
					ScheduleOptions = new ScheduleOptions
					{
						SchedulingKind = WorkflowSchedulingKind.RunAfterPeriod,
						TimeSpanKind = TimeSpanKind.Months,
						TimeSpan = span ?? 0,
						EventToRunAfterKind = RunAfterEventKind.WorkflowInitiation,
					},
				};
				// Blank groups leave no gap: if steps 1 and 3 are filled and step 2 is blank, the
				// list holds two steps, with step 3 second.
				workFlowSteps.Add(step);
			}
		}

		protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalCommunicationWorkflowType source, CommunicationWorkflowType destination)
		{
			var operationResult = new OperationResult();
			var modelUpdates = new List<IModelUpdateContract<CommunicationWorkflowType>>();
			// The modification info from the base decides what GetModelUpdates adds here; steps
			// are added only if it is marked new.
			GetModelUpdates(source, modelUpdates, modificationModel);

			// The update command goes to the matched type's Id and is sent even when no model
			// updates were produced.
			var result = _serviceTypeApiServiceClient.UpdateCommunicationWorkflowType(new UpdateCommunicationWorkflowTypeCommand
			{
				EntityId = destination.Id,
				ModelUpdates = modelUpdates,
			});
			if (result.IsFailed)
			{
				// A failed call adds its error to the returned result instead of throwing.
				operationResult.Add(result.Error);
			}
			return operationResult;
		}
		protected override OperationResult Delete(CommunicationWorkflowType newEntity)
		{
			// Any delete request fails, so this import can only create and update types.
			throw new NotSupportedException("Deleting communication workflow types is not supported.");
		}
	}


	/// <summary>
	/// Holds one source row: SystemName and DisplayName plus six fields for each of steps 1 to 7.
	/// GetSourceList fills it, and GetModelUpdates reads it.
	/// </summary>
	public class ExternalCommunicationWorkflowType
	{
		public string DisplayName;
		public string Step1Description;
		public string Step1EmailBody;
		public string Step1EmailSubject;
		/// <summary>
		/// Price and span per step are nullable so that empty source cells can be told apart from
		/// zero until a step is built.
		/// </summary>
		public decimal? Step1Price;
		public string Step1SmsText;
		public int? Step1Span;
		public string Step2Description;
		public string Step2EmailBody;
		public string Step2EmailSubject;
		public decimal? Step2Price;
		public string Step2SmsText;
		public int? Step2Span;
		public string Step3Description;
		public string Step3EmailBody;
		public string Step3EmailSubject;
		public decimal? Step3Price;
		public string Step3SmsText;
		public int? Step3Span;
		public string Step4Description;
		public string Step4EmailBody;
		public string Step4EmailSubject;
		public decimal? Step4Price;
		public string Step4SmsText;
		public int? Step4Span;
		public string Step5Description;
		public string Step5EmailBody;
		public string Step5EmailSubject;
		public decimal? Step5Price;
		public string Step5SmsText;
		public int? Step5Span;
		public string Step6Description;
		public string Step6EmailBody;
		public string Step6EmailSubject;
		public decimal? Step6Price;
		public string Step6SmsText;
		public int? Step6Span;
		public string Step7Description;
		public string Step7EmailBody;
		public string Step7EmailSubject;
		public decimal? Step7Price;
		public string Step7SmsText;
		public int? Step7Span;
		public string SystemName;
	}
}
