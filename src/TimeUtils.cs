/*
 * Time helpers: getTime turns a count of seconds into Chinese hour/minute/second text, and the
 * converters measure seconds elapsed from a fixed local reference point.
 */
using System;
using BFF;

public class TimeUtils
{
    public const int MINUTE = 60;
    public const int HOUR = MINUTE * 60;
    public const int DAY = HOUR * 24;

    public static String getTime(int time)
    {
        String str = "";
        if (time <= 0)
        {
            return "0秒";
        }

        int timeTemp = time;
        int hour = timeTemp / HOUR;

        timeTemp = time % HOUR;
        int min = timeTemp / MINUTE;

        // 3725 gives hour 1, min 2 and second 5, so the text is 1小时2分5秒; seconds always appear, so
        // 60 gives 1分0秒.
        int second = time % MINUTE;

        if (hour != 0)
        {
            str += hour + "小时";
        }

        if (min != 0)
        {
            str += min + "分";
        } else if ((hour != 0) && (min == 0))
        {
            str += "0分";
        }
        
        str += second + "秒";
    
        return str;
    }

    public static double ConvertLongToDateTime(int savedSeconds)
    {
        return ConvertDataTimeToLong(DateTime.Now) - savedSeconds;
    }

    public static double ConvertDataTimeToLong(DateTime dt)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(2020, 1, 1));
        return (dt - startTime).TotalSeconds;
    }
    
}
