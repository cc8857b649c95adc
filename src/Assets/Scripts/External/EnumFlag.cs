/*
 * Empty Unity PropertyAttribute that only marks a field; it holds no data.
 */
using UnityEngine;

namespace Assets.Scripts.External
{
    public class EnumFlagAttribute : PropertyAttribute
    {
        public EnumFlagAttribute()
        {
        }
    }
}
