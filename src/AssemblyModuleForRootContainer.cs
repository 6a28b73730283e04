/*
 * Registers the file service, binary serializer, task factory and task scheduler provider, each as
 * a single shared instance.
 */
using Core.Container.Build;
using Core.Container.Modules;
using Core.Framework.Extension.FileManagement;
using Core.Framework.Extension.Implementation.Tasks;
using Core.Framework.Extension.Serialization;
using Core.Framework.Extension.Tasks;

namespace Core.Framework.Extension
{
	public class AssemblyModuleForRootContainer : IAssemblyModule
	{
		public void RegisterServices(IContainerBuilder builder)
		{
			builder.RegisterSingleInstance<FileService, IFileService>();
			// AssemblyModule maps IBinarySerializer to the same BinarySerializer type.
			builder.RegisterSingleInstance<BinarySerializer, IBinarySerializer>();
			builder.RegisterSingleInstance<TaskFactory, ITaskFactory>();
			builder.RegisterSingleInstance<TaskSchedulersProvider, ITaskSchedulersProvider>();
		}
	}
}
