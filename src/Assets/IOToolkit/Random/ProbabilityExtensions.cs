/*
 * Picks one key at random, each with a chance proportional to its weight.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.IOToolkit.Random
{
    public static class ProbabilityExtensions
    {
        // Weighted pick; the weights need not add up to 1.
        public static T GetRandom<T>(this KeyValuePair<T, float>[] items)
        {
            var roll = UnityEngine.Random.Range(0f, items.Sum(i => i.Value));
            foreach (var item in items)
            {
                // Example: weights A 1 and B 3 total 4; a roll of 2.5 drops to 1.5 after A and
                // -1.5 after B, so B is picked.
                roll -= item.Value;
                if (roll < 0)
                {
                    return item.Key;
                }
            }
            // Reached when the roll equals the total, since the float Range includes its upper
            // bound.
            return items[items.Length - 1].Key;
        }
    }
}
