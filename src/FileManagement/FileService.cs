namespace Core.Framework.Extension.FileManagement
{
	/// <summary>
	/// Registered by the modules; no member is used yet.
	/// </summary>
	public class FileService : IFileService
	{
	}
}
