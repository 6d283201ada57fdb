using System;
using System.IO;

namespace Common
{
    public static class Utility
    {
        /// <summary>the date as a SQL literal, yyyy-MM-dd</summary>
        public static string CleanDate(string date)
        {
            return DateTime.Parse(date).ToString("yyyy-MM-dd");
        }

        /// <summary>the date and time as a SQL literal, yyyy-MM-dd HH:mm:ss</summary>
        public static string CleanDateTime(string dateTime)
        {
            return DateTime.Parse(dateTime).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>a new unique key for a row of tableName; never starts with '#', the inbuilt mark</summary>
        public static string GenerateId(string tableName)
        {
            return Guid.NewGuid().ToString("N").ToUpper();
        }

        public static string getTempFileName(string name, string extension)
        {
            return Path.Combine(Path.GetTempPath(), name + "." + extension);
        }
    }
}
