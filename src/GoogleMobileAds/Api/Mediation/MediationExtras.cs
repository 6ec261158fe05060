/*
 * Base for per-network mediation settings: subclasses name the Android and iOS builder classes,
 * and Extras starts as an empty string-to-string dictionary only subclasses can replace.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        public abstract string IOSMediationExtraBuilderClassName { get; }

        public MediationExtras()
        {
            Extras = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Extras { get; protected set; }
    }
}
