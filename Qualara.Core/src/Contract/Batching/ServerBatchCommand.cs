/*
 * Batch command that carries a list of command sequences. It is handed to the resolved
 * IBatchService, which produces the list of sequence results returned as the command's result.
 * Sequences are deserialized into a private field, and validation rejects a null or empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Batching.CommandSequences;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Batching 
{
	[PublicModel(GenerateAsType = "BatchCommand")]
	public class ServerBatchCommand : Command<IBatchService, IList<SequenceResult>>
	{
		[JsonProperty("commandSequences")]
		private readonly List<IServerCommandSequence> _commandSequences = new List<IServerCommandSequence>();
		
		[JsonIgnore]
		public IReadOnlyList<IServerCommandSequence> CommandSequences => _commandSequences;

		[JsonIgnore]
		public bool IsEmpty => !_commandSequences.Any();

		public override void Validate()
		{
			Verify.Ensure(this, it => it._commandSequences).IsNotNullOrEmpty();
		}

		protected override Api.Response.Response<IList<SequenceResult>> ApplyImpl(IBatchService service)
		{
			return service.ExecuteBatch(this);
		}
	}
}
