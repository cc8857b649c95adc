/*
 * SpikeView subtype with no behaviour of its own; it differs only as a component type.
 */
using UnityEngine;

namespace Assets.Scripts.Views.Components
{
    public class MagentaSpike : SpikeView
    {
    }
}
