/*
 * Holds one text per language; converting to string picks the entry at the active language index.
 */
namespace Lordetec.Common
{
    public class LocalizedText
    {
        private string[] szString;
        public LocalizedText(params string[] szInput)
        {
            szString = szInput;
        }

        public static implicit operator string(LocalizedText lText)
        {
            // An index past the last supplied text yields the fixed error string.
            if (lText.szString.Length - 1 >= constants.bActiveLanguage)
            {
                return lText.szString[constants.bActiveLanguage];
            }
            else
            {
                return "Translation error";
            }
        }
    }
}
