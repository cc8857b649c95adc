/*
 * Base for hittable items: Deactivate turns off the Collider2D and records this in Deactivated for
 * subclasses.
 */
using Assets.IOToolkit.Views;
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class DisableableItemView : IoView
    {
        protected bool Deactivated { get; private set; }
        public virtual void Deactivate()
        {
            GetComponent<Collider2D>().enabled = false;
            Deactivated = true;
        }
    }
}
