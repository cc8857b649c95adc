/*
 * Interpolates x and z linearly but eases y with t(2-t), so motion arcs; at t 0.5, y is 75% of the
 * way.
 */
using UnityEngine;

namespace Assets.IOToolkit.Game.Actions
{
    public static class TransformHelpers
    {
        public static Vector3 MoveInArc(Vector3 start, Vector3 end, float t)
        {
            return new Vector3(Mathf.Lerp(start.x, end.x, t), Mathf.Lerp(start.y, end.y, t * (2 - t)), Mathf.Lerp(start.z, end.z, t));
        }
    }
}
