/*
 * Formats typed digits into a phone number of the form (ddd) ddd-dddd, inserting the brackets,
 * space and hyphen itself and rejecting every non-digit. What gets added depends only on the
 * current text length, and the caret moves to the end of the new text.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Example of a Custom Input Validator
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9')
                return (char)0;

            int charCount = text.Length;

            // Only the case equal to the current length appends, and pos is left at that case's
            // value. For example, an empty text and 5 give "(5" with pos 2, and "(55" plus 5 gives
            // "(555) " with pos 6.
            for (int i = 0; i < charCount + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == charCount) { text = "(" + ch; }
                        pos = 2;
                        continue;
                    case 1:
                        if (i == charCount) { text += ch; }
                        pos = 2;
                        continue;
                    case 2:
                        if (i == charCount) { text += ch; }
                        pos = 3;
                        continue;
                    case 3:
                        if (i == charCount) { text += ch + ") "; }
                        pos = 6;
                        continue;
                    // Lengths 1, 4, 5 and 9 occur only when the text ends partway through a
                    // separator, and these cases add the missing part before the digit.
                    case 4:
                        if (i == charCount) { text += ") " + ch; }
                        pos = 7;
                        continue;
                    case 5:
                        if (i == charCount) { text += " " + ch; }
                        pos = 7;
                        continue;
                    case 6:
                        if (i == charCount) { text += ch; }
                        pos = 7;
                        continue;
                    case 7:
                        if (i == charCount) { text += ch; }
                        pos = 8;
                        continue;
                    case 8:
                        if (i == charCount) { text += ch + "-"; }
                        pos = 10;
                        continue;
                    case 9:
                        if (i == charCount) { text += "-" + ch; }
                        pos = 11;
                        continue;
                    case 10:
                        if (i == charCount) { text += ch; }
                        pos = 11;
                        continue;
                    case 11:
                        if (i == charCount) { text += ch; }
                        pos = 12;
                        continue;
                    case 12:
                        if (i == charCount) { text += ch; }
                        pos = 13;
                        continue;
                    case 13:
                        if (i == charCount) { text += ch; }
                        pos = 14;
                        continue;
                }
            }

            // The digit is returned even when the text has reached its full 14 characters; then no
            // case appends and pos ends at 14.
            return ch;
        }
    }
}
