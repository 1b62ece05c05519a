using System;

public static class Utils
{
    public static string Reverse(string s)
    {
        char[] chars = s.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    /// <summary>A time of day that many seconds after midnight, for showing as minutes:seconds.</summary>
    public static DateTime createDateTime(float seconds)
    {
        return new DateTime().AddSeconds(seconds);
    }
}
