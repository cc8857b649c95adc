/*
 * Storage for the store's array of unlockable items, given the store data folder as its base path.
 */
using Assets.IOToolkit.Storage;
using Assets.Scripts.Model;

namespace Assets.Scripts.Storage
{
	public class GameStoreProductStorage : TextAssetJsonStorage<GameUnlockableItem[]>
	{
		private const string FilePath = "Data/Store/";

		public GameStoreProductStorage()
			: base(FilePath)
		{
		}
	}
}
