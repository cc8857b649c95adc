/*
 * Persists game metrics in a file under Unity's persistent data path. The constructor then
 * rewrites one folder-name segment of that path to a different name.
 */
using Assets.IOToolkit.Storage;
using Assets.Scripts.Slam.Data;
using UnityEngine;

namespace Assets.Scripts.Storage
{
	public class MetricsStorage : GenericStorage<GameMetrics>
	{
		private const string saveFileName = "/metrics2.dat";

		public MetricsStorage(IStorage storage)
			: base(Application.persistentDataPath + saveFileName, storage)
		{
			Path = Path.Replace("Super Bunny", "SuperBunnyLaserSpikes");
		}
	}
}
