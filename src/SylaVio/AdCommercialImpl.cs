/*
 * Routes ad calls by type to one registered handler per type. Registering a type again replaces
 * the earlier handler, and Init initializes every registered handler. Show or isLoaded on an
 * unregistered type throws KeyNotFoundException.
 */
using System.Collections.Generic;

namespace SylaVio
{
    public class AdCommercialImpl : AdCommercial
    {
        private Dictionary<AdCommercialType, AdCommercialHandler> handlers = new Dictionary<AdCommercialType, AdCommercialHandler>();

        public void AddHandler(AdCommercialType cType, AdCommercialHandler handler)
        {
            handlers[cType] = handler;
        }

        public void Init()
        {
            foreach (AdCommercialHandler handler in handlers.Values)
                handler.Init();
        }

        public void Show(AdCommercialType cType)
        {
            handlers[cType].Show();
        }

        public bool isLoaded(AdCommercialType cType)
        {
            return handlers[cType].isLoaded();
        }
    }
}
