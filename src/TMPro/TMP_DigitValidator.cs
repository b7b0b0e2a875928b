using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Example of a Custom Input Validator to only allow digits from 0 to 9.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        /// <summary>
        /// Returning (char)0 rejects the keystroke. A digit is appended and moves the caret one place.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }

    }
}
