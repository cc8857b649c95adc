/*
 * Five background themes, declared in order from City to Space.
 */
namespace Assets.Scripts.Game.Background
{
	public enum BackgroundType
	{
		City,
		Forest,
		Mountain,
		Sky,
		Space
	}
}
