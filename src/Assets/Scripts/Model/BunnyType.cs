/*
 * Kinds of bunny; only a default kind is defined.
 */
namespace Assets.Scripts.Model
{
    public enum BunnyType
    {
        Default
    }
}
