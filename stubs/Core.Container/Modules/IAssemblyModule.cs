// Stands in for Core.Container, the maker's DI container, which is not served.
using Core.Container.Build;

namespace Core.Container.Modules
{
	public interface IAssemblyModule
	{
		void RegisterServices(IContainerBuilder builder);
	}
}
