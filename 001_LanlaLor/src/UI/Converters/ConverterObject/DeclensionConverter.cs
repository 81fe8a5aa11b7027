using System;

namespace LanlaLor.UI.Converters.ConverterObject
{
    /// <summary>
    /// Picks the Russian noun form for a number from "one,few,many" (e.g. "занятие,занятия,занятий").
    /// </summary>
    public class DeclensionConverter
    {
        public string ConvertToString(int number, string forms)
        {
            var words = forms.Split(',');
            var n = Math.Abs(number) % 100;
            if (n >= 11 && n <= 14) return words[2];
            switch (n % 10)
            {
                case 1:
                    return words[0];
                case 2:
                case 3:
                case 4:
                    return words[1];
                default:
                    return words[2];
            }
        }
    }
}
