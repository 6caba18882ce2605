/*
 * Downloads a zip described by an AssetModel and unpacks it beside itself under
 * persistentDataPath/Lua. The model's urlMd5 is stored in a text file, so a later call with an
 * unchanged hash skips the download. DownloadAsyncZip compares the stored hash, Download fetches
 * and writes the archive and reports status to SDK, and UnzipWithPath extracts entries, yielding
 * between them. The hash is written only after extraction, so an interrupted unzip leaves no
 * marker and the next call downloads again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
using MovementEffects;


public class DownLoadAndUnzip : MonoBehaviour
{
    int currentClick;

    int totalCount;

    /// <summary>
    /// Counts entries across every unzip this component runs; nothing resets it.
    /// </summary>
    int doneCount;

    /// <summary>
    /// Yields after every indicatorStep entries, so with 1 the coroutine pauses once per entry.
    /// </summary>
    int indicatorStep = 1;

    //下载解压缩文件
    public void DownloadAsyncZip(AssetModel assetModel)
    {
        if (assetModel == null)
        {
            Debug.Log("The luafiles is not exit");
            return;
        }

        currentClick = assetModel.id;

        // The marker path comes from the model name, and Txtfile also creates a directory of that
        // name when it is missing.
        if (File.Exists(Txtfile(assetModel.name)))
        {
            string txt = File.ReadAllText(Txtfile(assetModel.name));
            // A matching hash means this archive was already unpacked, so nothing is downloaded or
            // extracted.
            if (string.Equals(txt, assetModel.urlMd5))
            {
                Debug.Log("The Md5 same,Loading from local");
            }
            else
            {
                Debug.Log("The Md5 different,start downloading from net");
                Timing.RunCoroutine(Download(assetModel));
            }
        }
        else
        {
            Debug.Log("Not have Md5,start downloading from net");
            Timing.RunCoroutine(Download(assetModel));
        }
    }


    /// <summary>
    /// On a request error it reports Fail and stops. Otherwise it overwrites luafiles.zip, the
    /// single archive path shared by all models, and starts extraction as a separate coroutine.
    /// </summary>
    IEnumerator<float> Download(AssetModel assetModel)
    {
        if(SDK.canDoSDK())
        {
            SDK.UnityOnAssetStatusChange(assetModel.id, (int) SDK.AssetStatus.Downloading);
        }

        WWW www = new WWW(assetModel.url);
        yield return Timing.WaitUntilDone(www);
        if (www.error != null)
        {
            if(SDK.canDoSDK())
            {
                SDK.UnityOnAssetStatusChange(assetModel.id, (int) SDK.AssetStatus.Fail);
            }
            yield break;
        }
        File.WriteAllBytes(ZipFilePath(), www.bytes);
        Debug.Log("Current Version not exist Writing file : " + ZipFilePath());
        Timing.RunCoroutine(UnzipWithPath(assetModel));
    }

    IEnumerator<float> UnzipWithPath(AssetModel assetModel)
    {
        string zipPath = ZipFilePath();
        Debug.Log("paht is:" + zipPath);

        // Entries go into the archive's own folder, for example .../Lua/luafiles.zip unpacks into
        // .../Lua.
        string dirPath = zipPath.Substring(0, zipPath.LastIndexOf('/'));
        ZipEntry zip = null;
        ZipInputStream zipInStream = null;

        zipInStream = new ZipInputStream(File.OpenRead(zipPath));

        while ((zip = zipInStream.GetNextEntry()) != null)
        {
            Debug.Log("name is:" + zip.Name + " zipStream " + zipInStream);
            // Unnamed entries and names that resolve outside dirPath, such as ones containing ../,
            // are skipped but still counted in doneCount.
            if (!string.IsNullOrEmpty(zip.Name) && IsInsideDirectory(dirPath, dirPath + "/" + zip.Name))
            {
                string filePath = dirPath + "/" + zip.Name;

                if (IsDirectory(filePath))
                {
                    Debug.Log("Create  file paht " + filePath);
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }
                }
                else
                {
                    FileStream fileStream = null;
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        Debug.Log("Delete filePath");
                    }

                    // Creates parent folders for files whose directory entries are not in the
                    // archive.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    fileStream = File.Create(filePath);
                    int readLen = 2048;
                    byte[] buffer = new byte[2048];
                    // Copies the current entry in 2048-byte chunks; Read returns 0 at the end of
                    // the entry, not of the archive.
                    while (true)
                    {
                        readLen = zipInStream.Read(buffer, 0, buffer.Length);
                        if (readLen > 0)
                        {
                            fileStream.Write(buffer, 0, readLen);
                        }
                        else
                        {
                            break;
                        }
                    }
                    fileStream.Close();
                }
            }
            doneCount++;
            if (doneCount % indicatorStep == 0)
            {
                yield return Timing.WaitForSeconds(0);
            }
        }

        try
        {
            zipInStream.Close();
        }
        catch (Exception ex)
        {
            Debug.Log("UnZip Error");
            throw ex;
        }
        Debug.Log("decompress complete：" + zipPath);
        // Written last, so the marker exists only after every entry has been processed.
        File.WriteAllText(Txtfile(assetModel.name), assetModel.urlMd5);
    }


    bool IsDirectory(string path)
    {
        //目录的尾部有斜杠 
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both paths are normalised with Path.GetFullPath, and the base gets exactly one trailing
    /// separator. That way a sibling such as /data/Lua2/x is not taken as inside /data/Lua.
    /// </summary>
    private static bool IsInsideDirectory(string dirPath, string filePath)
    {
        string basePath = Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(filePath);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Creates the Lua folder on demand and returns the same archive path every time.
    /// </summary>
    string ZipFilePath()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/Lua"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Lua");
        }
        return Application.persistentDataPath + "/Lua/luafiles.zip";
    }

    /// <summary>
    /// Returns Lua/&lt;name&gt;.txt and, as a side effect, creates a folder Lua/&lt;name&gt; next
    /// to it if it is missing.
    /// </summary>
    string Txtfile(string modelName)
    {
        if (!Directory.Exists(Application.persistentDataPath + "/Lua/" + modelName))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Lua/" + modelName);
        }
        return Application.persistentDataPath + "/Lua/" + modelName + ".txt";
    }
}
