/*
 * Stores notification data in a file passed by name to its base, then rewrites one folder-name
 * segment of the resulting path.
 */
using Assets.IOToolkit.Storage;
using Assets.Scripts.Model;

namespace Assets.Scripts.Storage
{
	public class NotificationDataStorage : ApplicationDataPathGenericStorage<NotificationData>
	{
		public NotificationDataStorage(IStorage storage)
			: base("notsData.dat", storage)
		{
			Path = Path.Replace("Super Bunny", "SuperBunnyLaserSpikes");
		}
	}
}
