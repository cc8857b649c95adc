/*
 * Returns the ad services ordered by ascending Priority, lazily through LINQ, so lower values come
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Ads;

namespace IOToolkit.Ads
{
    public class AdPriorityService
    {
        public IEnumerable<AdServiceBase> Sort(IEnumerable<AdServiceBase> services)
        {
            return services.OrderBy(s => s.Priority);
        }
    }
}
