using System;

namespace Torrilix.Utilities.BRITETEC
{
    /// <summary>
    /// Umwandlungen für die alten BELRAVEL-Kopfdaten
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Liefert den Montag der Kalenderwoche (ISO 8601) zu "Jahr-Woche", z. B. "2024-07"; Umkehrung von Calendar.GetWeekNumber.
        /// Das Jahr ist das Kalenderjahr des Datums, nicht das Jahr der Woche: "Jahr-53" in einem Jahr ohne Woche 53 ist die Woche 53 des Vorjahres
        /// (1.-3. Januar); "Jahr-1" ist immer die erste Woche des Jahres und "Jahr-52" die im Dezember.
        /// </summary>
        public static DateTime YearAndWeekToDateTime(string yearAndWeek)
        {
            string[] parts = yearAndWeek.Split('-');
            // Input without '-' throws IndexOutOfRangeException, and non-numeric parts throw
            // FormatException.
            int year = Convert.ToInt32(parts[0]);
            int week = Convert.ToInt32(parts[1]);

            // A year has week 53 only if 28 December falls in it; otherwise "-53" is taken as week
            // 53 of the previous year.
            if (week == 53 && Calendar.GetWeekNumber(new DateTime(year, 12, 28)) != "53")
            {
                year--;
            }

            // Der 4. Januar liegt immer in Woche 1
            DateTime january4 = new DateTime(year, 1, 4);
            // Steps back to Monday: Sunday (0) goes back 6 days, Thursday (4) goes back 3.
            DateTime mondayOfWeek1 = january4.AddDays(-(((int)january4.DayOfWeek + 6) % 7));
            return mondayOfWeek1.AddDays((week - 1) * 7);
        }
    }
}
