/*
 * Checks LibraryCache's file cache: content is written to a path, a stamp is kept beside it in a
 * ".date" file, and the cache needs an update when no file exists or the stamp is an hour old.
 */
using System;
using System.IO;
using Xunit;

public class LibraryCacheTests
{
    [Fact]
    public void CacheIsFreshWithinTheHourOfItsStamp()
    {
        var path = Path.Combine(Path.GetTempPath(), "librarycache-" + Guid.NewGuid());
        Assert.True(LibraryCache.isCacheNeedUpdate(path));
        // Without a cache file the fallback text is returned.
        Assert.Equal("fallback", LibraryCache.GetCacheFallBack(path, "fallback"));

        LibraryCache.writeCache("levels", path);
        Assert.Equal("levels", LibraryCache.getCache(path));
        Assert.False(LibraryCache.isCacheNeedUpdate(path));

        var old = DateTime.Now.AddHours(-1);
        // The stamp holds year, month, day and hour separated by slashes; one an hour back counts
        // as stale.
        File.WriteAllText(path + ".date", old.Year + "/" + old.Month + "/" + old.Day + "/" + old.Hour);
        Assert.True(LibraryCache.isCacheNeedUpdate(path));
    }
}
