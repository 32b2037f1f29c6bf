using System;

namespace Torrilix.Utilities.BRITETEC
{
    /// <summary>
    /// Kalenderwochen nach ISO 8601 (DIN 1355)
    /// </summary>
    public static class Calendar
    {
        /// <summary>
        /// Liefert die Kalenderwoche ("01"-"53", zweistellig wie in "yyyy-ww") nach ISO 8601: die Woche beginnt am Montag, Woche 1 enthält den ersten Donnerstag des Jahres.
        /// Die ersten Januartage können daher in Woche 52/53 des Vorjahres liegen, die letzten Dezembertage in Woche 1 des Folgejahres.
        /// </summary>
        public static string GetWeekNumber(DateTime date)
        {
            // Der Donnerstag derselben Woche liegt immer im Jahr, zu dem die Woche gehört
            DateTime thursday = date.Date.AddDays(3 - ((int)date.DayOfWeek + 6) % 7);
            // The Thursday always lies in the week's year, so its day of year gives the week: days
            // 1-7 are week 01, day 8 is 02, day 365 is 53.
            return ((thursday.DayOfYear - 1) / 7 + 1).ToString("00");
        }
    }
}
