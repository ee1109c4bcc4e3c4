using System;
using System.Globalization;

namespace ValdaTro
{
	/// <summary>
	/// The short number form of the counters: 1500 is "1.5K", 2300000 is "2.3M", 12.5 stays "12.5".
	/// </summary>
	public static class NumberFormat
	{
		static readonly string[] suffixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

		public static string AdjustNumber(this float number)
		{
			if (float.IsNaN(number) || float.IsInfinity(number))
				return number.ToString(CultureInfo.InvariantCulture);

			double value = Math.Abs((double)number);
			int index = 0;
			while (value >= 1000 && index < suffixes.Length - 1)
			{
				value /= 1000;
				index++;
			}
			// Cut (not rounded) to two decimals, so 999999 shows 999.99K and never 1000K; rounding
			// at a thousandth of a cent first keeps 2.3 from becoming 2.29 through binary fractions.
			value = Math.Floor(Math.Round(value * 100, 3)) / 100;
			return (number < 0 ? "-" : "") + value.ToString("0.##", CultureInfo.InvariantCulture) + suffixes[index];
		}

		/// <summary>
		/// The inverse of AdjustNumber: "1.5K" is 1500, "250" is 250, an empty text is 0.
		/// </summary>
		public static float DisadjustNumber(string text)
		{
			if (string.IsNullOrEmpty(text))
				return 0;

			text = text.Trim();
			double multiplier = 1;
			// Longer suffixes are tried first; each suffix is a power of 1000.
			for (int i = suffixes.Length - 1; i > 0; i--)
			{
				if (text.EndsWith(suffixes[i], StringComparison.OrdinalIgnoreCase))
				{
					text = text.Substring(0, text.Length - suffixes[i].Length).Trim();
					multiplier = Math.Pow(1000, i);
					break;
				}
			}
			return (float)(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture) * multiplier);
		}
	}
}
