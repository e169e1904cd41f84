/*
 * Declares a queue of class-type items with Enqueue, DequeueLast and an Abort flag.
 */
namespace MelmeTor.Threading
{
	public interface IDelayedThreadQueue<T> where T : class
	{
		void Enqueue(T obj);
		T DequeueLast();
		bool Abort { get; set; }
	}
}
