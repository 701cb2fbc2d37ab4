/*
 * Snaps DateTime values to multiples of a TimeSpan by integer tick arithmetic; the results have
 * Unspecified kind.
 */
using System;

namespace com.garreza.aiutino.apiclient.Remote
{
    public static class DateExtensions
    {
		public static DateTime Round(this DateTime date, TimeSpan span)
		{
			return new DateTime((date.Ticks + span.Ticks / 2 + 1) / span.Ticks * span.Ticks);
		}

		/// <summary>
		/// Integer division truncates: with a one-second span, 12.7 s worth of ticks becomes 12 s.
		/// </summary>
		public static DateTime Floor(this DateTime date, TimeSpan span)
		{
			return new DateTime(date.Ticks / span.Ticks * span.Ticks);
		}
		public static DateTime Ceil(this DateTime date, TimeSpan span)
		{
			// Adding the span minus one tick before dividing rounds up: 12.1 s becomes 13 s, while
			// an exact 12 s stays 12 s.
			return new DateTime((date.Ticks + span.Ticks - 1) / span.Ticks * span.Ticks);
		}

        public static DateTime FloorToSeconds(this DateTime date) { return Floor(date, TimeSpan.FromSeconds(1)); }

        public static DateTime CeilToSeconds(this DateTime date) { return Ceil(date, TimeSpan.FromSeconds(1)); }
	}
}
