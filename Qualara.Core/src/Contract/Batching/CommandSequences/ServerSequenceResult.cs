/*
 * Holds a primary command's response plus any responses later added for its dependent commands,
 * built only through the Single or WithDependencies factories.
 */
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Contract.Batching.CommandSequences
{
	public class ServerSequenceResult : SequenceResult
	{
		private ServerSequenceResult(IResponse primaryCommandResponse)
		{
			PrimaryCommandResponse = primaryCommandResponse;
		}

		public void AddResponse(IResponse dependentResponse)
		{
			// Responses are appended in call order, and nothing here checks for null or
			// duplicates.
			_dependentCommandResponses.Add(dependentResponse);
		}

		public static ServerSequenceResult Single(IResponse response)
		{
			// DependentCommandsRunStatus is left unset here, unlike in WithDependencies.
			return new ServerSequenceResult(response);
		}
		
		/// <summary>
		/// The status reflects only the primary command; failures of dependent commands are not
		/// shown here.
		/// </summary>
		public static ServerSequenceResult WithDependencies(IResponse response)
		{
			// A failed primary response yields NotRunBecausePrimaryFailed, and any other yields
			// Run.
			return new ServerSequenceResult(response)
			{
				DependentCommandsRunStatus = response.IsFailed ? DependentCommandsRunStatus.NotRunBecausePrimaryFailed : DependentCommandsRunStatus.Run
			};
		}
	}
}
