/*
 * Declares a queue of class-type items: Enqueue, EnqueueFirst, Clear and Count.
 */
namespace MelmeTor.Threading
{
	public interface IActionQueue<T> where T : class
	{
		void Enqueue(T item);
		void EnqueueFirst(T item);
		void Clear();
		int Count { get; }
	}
}
