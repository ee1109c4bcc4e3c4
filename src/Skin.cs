/*
 * Shop skin base asset whose gem price and token cost depend on a Discount date window. Gems
 * returns the discounted price only while the window is open and the discount isn't a token one.
 * Discount keeps an optional start and end date and checks the current local date against them;
 * when the year is ignored, a window whose end month comes before its start month wraps over the
 * new year.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Skin : ScriptableObject
{
    [Header("Main info")]
    public Sprite icon;
    [SerializeField] int gems;
    public bool bougth;
    public Sprite previewImage;
    public string info;

    [Header("Discount Dates")]
    public Discount discount;
    [SerializeField] int tokens;
    [SerializeField] int gemsDiscount;

    /// <summary>
    /// The setter is empty, so assigning Gems or Tokens has no effect; prices come from the
    /// serialized fields.
    /// </summary>
    public int Gems { get { return discount.HasDiscount && !discount.IsTokensDiscount ? gemsDiscount : gems; } private set { } }
    public float Discount()
    {
        // Fraction taken off the price, e.g. 100 gems discounted to 75 gives 0.25.
        return 1f - ((float)gemsDiscount / (float)gems);
    }

    public int Tokens { get { return tokens; } private set { } }
}

[System.Serializable]
public class Discount
{
    [SerializeField] bool hasDiscount;
    [SerializeField] Date start;
    [SerializeField] Date end;
    [SerializeField] bool checkYear;
    [SerializeField] bool isTokensDiscount;


    public bool IsTokensDiscount { get { return isTokensDiscount; } private set { } }
    public bool HasDiscount
    {
        get
        {
            if (!hasDiscount)
                return false;

            DateTime now = DateTime.Now;

            // Check if it is on or after the start date, wrapping the month when the year is ignored
            int startMonth = !checkYear && end.month < start.month && now.Month <= end.month ? start.month - 12 : start.month;
            bool check1 = now.Year >= start.year || !checkYear;
            bool check2 = now.Month >= startMonth || (checkYear && now.Year > start.year);
            // The day only matters in the start month itself; any later month, or a later year
            // when years are checked, counts as started.
            bool check3 = now.Day >= start.day || now.Month > startMonth || (checkYear && now.Year > start.year);
            bool started = check1 && check2 && check3;

            if (started)
            {
                // Check the end date, wrapping the month when the year is ignored
                int endMonth = !checkYear && end.month < this.start.month && end.month < now.Month ? end.month + 12 : end.month;
                check1 = end.year >= now.Year || !checkYear;
                check2 = endMonth >= now.Month || (checkYear && end.year > now.Year);
                // As for the start, the day only matters in the end month itself.
                check3 = end.day >= now.Day || endMonth > now.Month || (checkYear && end.year > now.Year);

                bool isinEvent = check1 && check2 && check3;

                return isinEvent;
            }

            return false;
        }
        private set { }
    }
    public string StartDate()
    {
        return start.ToTextString(checkYear);
    }
    public string EndDate()
    {
        return end.ToTextString(checkYear);
    }

    [System.Serializable]
    public struct Date
    {
        [Range(1, 31)]
        public int day;
        [Range(1, 12)]
        public int month;
        [Range(2017, 2020)]
        public int year;

        public string ToString(bool showYear = true)
        {
            // Month first, then day, e.g. "3/7", with the year appended only when asked.
            return month + "/" + day + (showYear ? "/" + year : string.Empty);
        }

        public string ToTextString(bool showYear = true)
        {
            // The month name comes from the current culture, followed by the day with an English
            // ordinal suffix: 1, 21 and 31 take "st", 2 and 22 "nd", 3 and 23 "rd", all others
            // "th".
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month) + " " + (day) + ((day == 1 || day == 21 || day == 31) ? "st" : (day == 2 || day == 22) ? "nd" : (day == 3 || day == 23) ? "rd" : "th") + (showYear ? " " + year : string.Empty);
        }
    }
}
