/*
 * Caches text in files and treats a cache as fresh only during the local clock hour it was
 * written. writeCache saves the data beside a ".date" file holding a year/month/day/hour stamp,
 * which isCacheNeedUpdate parses and passes to isInThisHour.
 */
using System;
using UnityEngine;
using System.Text;
using System.IO;

class LibraryCache:MonoBehaviour
{
   

    public static void writeCache(string data, string path)
    {
        string date = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day + "/" + System.DateTime.Now.Hour;
        File.WriteAllText(path + ".date", date, System.Text.Encoding.UTF8);
        File.WriteAllText(path, data, System.Text.Encoding.UTF8);
    }
    public static bool isCacheNeedUpdate(string path)
    {
        if(!File.Exists(path))
        {
            return true;
        }else
        {
            string content = File.ReadAllText(path + ".date");
            // The stamp splits on '/' into four fields, parsed in year, month, day, hour order.
            string[] dates = content.Replace("\\", " ").Replace("\"", " ").Split(new char[] { '/' });
            return !isInThisHour(int.Parse(dates[0]), int.Parse(dates[1]), int.Parse(dates[2]), int.Parse(dates[3]));
        }
    }
    public static string getCache(string path)
    {
        return File.ReadAllText(path);
    }
    public static string GetCacheFallBack(string path, string fallback = "")
    {
        // Unlike isCacheNeedUpdate, this ignores the stamp and returns stale data.
        if (File.Exists(path)) return File.ReadAllText(path);
        return fallback;
    }
    /// <summary>
    /// All four fields must match, so data written at 14:59 counts as stale at 15:00.
    /// </summary>
    static bool isInThisHour(int y,int m,int d,int h)
    {
        if (System.DateTime.Now.Hour == h) {
            if (System.DateTime.Now.Day == d) {
                if (System.DateTime.Now.Month == m) {
                    if (System.DateTime.Now.Year == y) {
                        return true;
                    }

                }
            }
        }
        return false;
    }
}
