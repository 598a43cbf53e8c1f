/*
 * Wraps one moment and converts between it and packed unsigned integers: a date as YYYYMMDD, a
 * time of day as HHMMSScc in hundredths, and seconds since 1970. The instance getters read the
 * stored value, while the static helpers decode packed values back into text, seconds since
 * midnight or a DateTime.
 */
using System;
namespace FTSCommon
{
   public class DateTime_SpectrumFormat
   {
      /// <summary>
      /// Held as a ValueType, so any boxed value is accepted, but every getter unboxes it with a
      /// cast to DateTime, which throws InvalidCastException for anything else.
      /// </summary>
      private ValueType m_time;
      public DateTime_SpectrumFormat(ValueType arg)
      {
         this.m_time = arg;
      }
      public DateTime_SpectrumFormat()
      {
         DateTime time = DateTime.Now;
         this.m_time = time;
      }
      public static DateTime_SpectrumFormat Now()
      {
         return new DateTime_SpectrumFormat(DateTime.Now);
      }

      /// <summary>
      /// The date packed as YYYYMMDD, e.g. 20120420.
      /// </summary>
      public uint GetDate()
      {
         DateTime time = (DateTime)this.m_time;
         return (uint)(time.Year * 10000 + time.Month * 100 + time.Day);
      }

      /// <summary>
      /// The time of day packed as HHMMSScc (hundredths of a second), e.g. 13452067.
      /// </summary>
      public uint GetTime()
      {
         DateTime time = (DateTime)this.m_time;
         return (uint)(time.Hour * 1000000 + time.Minute * 10000 + time.Second * 100 + time.Millisecond / 10);
      }

      /// <summary>
      /// The time as seconds since 1970-01-01 UTC.
      /// </summary>
      public uint GetUTCTime()
      {
         DateTime time = (DateTime)this.m_time;
         // ToUniversalTime treats a value of Unspecified kind as local time, and the cast to uint
         // drops the fractional seconds.
         return (uint)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
      }


      public static string ToString(uint spectrumTime)
      {
         int hr= (int)(Math.Floor(spectrumTime / 1000000.0));
         int min = (int)(Math.Floor(spectrumTime / 10000.0) - hr * 100);
         int sec = (int)(Math.Floor(spectrumTime / 100.0) - min * 100 - hr * 10000);
         int msec = (int)(Math.Floor(1.0 * spectrumTime) - sec * 100 - min * 10000 - hr * 1000000);
         // The last two digits are hundredths, so multiplying by 10 gives the three-digit
         // millisecond field: 13452067 gives 13:45:20.670.
         msec *= 10;
         return (string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", hr, min, sec, msec));
      }

      public static float ConvertToSeconds(uint spectrumTime)
      {
         UInt16 hour = (UInt16)(spectrumTime / 1000000);
         UInt16 minute = (UInt16)(spectrumTime / 10000 - (hour * 100));
         UInt16 second = (UInt16)((spectrumTime / 100) - (minute * 100) - (hour * 10000));
         // Taking off the hour, minute and second digits leaves the hundredths: for 13452067 this
         // is 67, and the result is 49520 plus 0.67 seconds, as near as a float holds it.
         UInt16 msecond = (UInt16)((minute * -10000) - ((hour * 10000) + second) * 100 + spectrumTime);

         return (float)msecond * 0.01F + (float)(hour * 3600 + minute * 60 + second);
      }

      public static DateTime ConvertToDateTime(uint spectrumDate, uint spectrumTime)
      {
         uint h = spectrumTime / 1000000;
         uint h1 = h * 100;
         uint m = ((spectrumTime / 10000) - h1);
         uint m1 = (h1 + m) * 100;
         uint s = (spectrumTime / 100) - m1;
         uint s1 = ((h1 + m) * 100 + s) * 100;
         // Tracing 13452067: h=13, m=45, s=20, and the remaining 67 hundredths become ms=670.
         uint ms = (spectrumTime - s1) * 10;

         uint y = spectrumDate / 10000;
         uint y1 = y * 100;
         uint d = (spectrumDate / 100) - y1;
         uint d1 = ((y1 + d) * 100);
         // Here d holds the month and mo the day: 20120420 gives y=2012, d=4, mo=20.
         uint mo = spectrumDate - d1;

         // The unsigned subtraction wraps a zero to a huge value, so each test accepts year 1 to
         // 9998, month 1 to 12 and day 1 to 31 in one comparison.
         if ((((y-1) <= 9997)) && (((d-1) <= 11)) && (((mo-1) <= 30)))
         {
            if (h <= 23 && m <= 59 && s <= 59)
            {
               return new DateTime((int)y, (int)d, (int)mo, (int)h, (int)m, (int)s, (int)ms);
            }
            else
            {
               // An hour, minute or second out of range yields the zero-tick DateTime instead of
               // an exception, as does a bad date in the outer branch.
               return new DateTime(0L);
            }
         }
         else
         {
            return new DateTime(0L);
         }
      }
   }
}
