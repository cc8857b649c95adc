/*
 * Persists player information in a file under Unity's persistent data path; the constant's leading
 * slash separates it from the folder, and one folder name in the path is then rewritten.
 */
using Assets.IOToolkit.Storage;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Storage
{
	public class PlayerStorage : GenericStorage<PlayerInformation>
	{
		private const string saveFileName = "/sbls2.dat";

		public PlayerStorage(IStorage storage)
			: base(Application.persistentDataPath + saveFileName, storage)
		{
			Path = Path.Replace("Super Bunny", "SuperBunnyLaserSpikes");
		}
	}
}
