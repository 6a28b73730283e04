/*
 * Interface with no members yet, implemented by FileService.
 */
namespace Core.Framework.Extension.FileManagement
{
	public interface IFileService
	{
	}
}
