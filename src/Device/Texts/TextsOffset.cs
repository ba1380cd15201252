/*
 * Title and field caption for the FTempOffset dialog, which reads them in its Localization method.
 */
using Lordetec.Common;

namespace Lordetec.Device.Texts
{
    public class TextsOffset
    {
        public static readonly LocalizedText szWindowTitle = new LocalizedText
            (
                "Minimální teplotní spád",      // Czech
                "Minimal temperature fallout"   // English
            );
        public static readonly LocalizedText szOffset = new LocalizedText
            (
                "Teplotní spád:",      // Czech
                "Temperature fallout:"   // English
            );
    }
}
