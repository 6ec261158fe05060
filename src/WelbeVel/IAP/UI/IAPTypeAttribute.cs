/*
 * Property attribute carrying no data; its constructor sets nothing.
 */
using UnityEngine;

namespace WelbeVel.IAP.UI
{
    public class IAPTypeAttribute : PropertyAttribute
    {
        public IAPTypeAttribute()
        {
        }
    }
}
