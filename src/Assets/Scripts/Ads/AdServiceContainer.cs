/*
 * Presents several ad providers as one IAdService. Initialization and requests fan out to every
 * provider, and a show goes to the first provider, in the priority service's order, that reports
 * an ad available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IOToolkit.Ads;

namespace Assets.Scripts.Ads
{
    public class AdServiceContainer : IAdService
    {
        private readonly Dictionary<string, AdServiceBase> _services;
        private readonly AdPriorityService _priorityService;

        public AdServiceContainer(Dictionary<string, AdServiceBase> services, AdPriorityService priorityService)
        {
            _services = services;
            _priorityService = priorityService;
        }

        public void InicializeAdService()
        {
            foreach (var service in _services.Values)
            {
                service.InicializeAdService();
            }
        }

        public void RequestAd()
        {
            foreach (var service in _services.Values)
            {
                service.RequestAd();
            }
        }

        public void ShowAd(Action callback)
        {
            // Only the parameterless IsAdAvailable is consulted, so placement-specific
            // availability does not affect the choice.
            var service = _priorityService.Sort(_services.Values).FirstOrDefault(s => s.IsAdAvailable());
            if (service != null)
            {
                service.ShowAd(callback);
            }
            else if (callback != null)
            {
                callback();
            }
        }
    }
}
