/*
 * Abstracts a queue that runs one pending work item per ExecuteNext call.
 */
namespace Core.Framework.Extension.Threading.WorkQueue
{
	public interface IWorkQueue
	{
		void ExecuteNext();
	}
}
