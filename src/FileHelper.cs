/*
 * Copies a named file from StreamingAssets into the persistent folder, then extracts that zip into
 * the folder that ResUtils.GetPersistentResPath returns. Both steps are coroutines: the copy waits
 * on a WWW read, and the extraction yields after each entry. They need a coroutine runner, and the
 * copy must finish first because DeCompressZip opens the copied file. The file also provides an
 * MD5 hex digest of a file and a writer that reports failure as false.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;

public static class FileHelper
{
    public enum TargetPathType
    {
        ToPersistent
    }

    public enum SourcePathType
    {
        FromPersistent
    }

    /// <summary>
    /// Copies StreamingAssets/name to the persistent folder. It goes through WWW because on a phone
    /// StreamingAssets sits inside the app package.
    /// </summary>
    public static IEnumerator CopyToDataPath(string name, TargetPathType target)
    {
        WWW www = new WWW("file://" + Application.streamingAssetsPath + "/" + name);
        yield return www;
        // On a read error nothing is written and the coroutine simply ends, so the caller gets no
        // error value.
        if (www.error != null)
        {
            Debug.Log("copy " + name + " failed: " + www.error);
            yield break;
        }
        WriteFile(www.bytes, Application.persistentDataPath + "/" + name);
    }

    public static string GetMD5HashFromFile(string path)
    {
        using (MD5 md5 = MD5.Create())
        {
            // The 16 digest bytes become 32 lowercase hex characters, with the dashes removed.
            return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", "").ToLower();
        }
    }

    /// <summary>
    /// Extracts persistent/name into ResUtils.GetPersistentResPath(), one entry a frame, then calls
    /// onDone. clearTarget deletes that folder first; deleteZip deletes the zip afterwards.
    /// </summary>
    public static IEnumerator DeCompressZip(string name, SourcePathType source, Action onDone, bool clearTarget, bool deleteZip)
    {
        string zipPath = Application.persistentDataPath + "/" + name;
        string dirPath = ResUtils.GetPersistentResPath();
        if (clearTarget && Directory.Exists(dirPath))
        {
            Directory.Delete(dirPath, true);
        }
        // Created even when no entry is written, so the folder always exists afterwards, including
        // after clearTarget has deleted it.
        Directory.CreateDirectory(dirPath);
        using (ZipInputStream zipInStream = new ZipInputStream(File.OpenRead(zipPath)))
        {
            ZipEntry zip;
            while ((zip = zipInStream.GetNextEntry()) != null)
            {
                // An entry named ../x.lua resolves above dirPath, fails the check below, and is
                // not written.
                string filePath = dirPath + "/" + zip.Name;
                // An entry that would land outside the folder is skipped.
                if (IsInsideDirectory(dirPath, filePath))
                {
                    if (zip.IsDirectory)
                    {
                        Directory.CreateDirectory(filePath);
                    }
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        using (FileStream fileStream = File.Create(filePath))
                        {
                            // ZipInputStream reads only the current entry's data here.
                            zipInStream.CopyTo(fileStream);
                        }
                    }
                }
                // Yields after every entry, including skipped ones, so a zip of n entries takes n
                // frames.
                yield return null;
            }
        }
        if (deleteZip)
        {
            File.Delete(zipPath);
        }
        Debug.Log("decompress complete: " + zipPath);
        if (onDone != null)
        {
            onDone();
        }
    }

    public static bool WriteFile(byte[] bytes, string path)
    {
        try
        {
            // Creates any missing parent folders first; any exception is logged and turned into a
            // false return.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (Exception ex)
        {
            Debug.Log("write " + path + " failed: " + ex.Message);
            return false;
        }
    }

    private static bool IsInsideDirectory(string dirPath, string filePath)
    {
        // The trailing separator keeps a sibling folder from matching; for example, /data/res/ is
        // not a prefix of /data/res2/a.
        string basePath = Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(filePath);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }
}
