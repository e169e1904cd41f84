/*
 * A value read as a type T that the caller chooses, through Get<T>.
 */
namespace CalvaTia.Proofing.Rules.Generic
{
	public interface IValue
	{
		T Get<T>();
	}
}
