/*
 * Storage for the array of level parts, given the level data folder as its base path.
 */
using Assets.IOToolkit.Storage;
using Assets.Scripts.Model;

namespace Assets.Scripts.Storage
{
	public class LevelPartStorage : TextAssetJsonStorage<LevelPart[]>
	{
		private const string FilePath = "Data/Level/";

		public LevelPartStorage()
			: base(FilePath)
		{
		}
	}
}
