// Stand-in for I2 Localization (Inter Illusion's localisation plug-in): the [TermsPopup] inspector
// attribute that marks a string field as holding a term. It has no effect here.
using UnityEngine;

namespace I2.Loc
{
    public class TermsPopup : PropertyAttribute
    {
        public string Filter { get; private set; }

        public TermsPopup(string filter = null) { Filter = filter; }
    }
}
