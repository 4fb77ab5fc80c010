/*
 * Exposes a read-only SystemName; AddressType implements it, and IDataField extends it.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract;

[PublicModel]
public interface IHaveSystemName
{
    string SystemName { get; }
}
