using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
public class MangeZip : MonoBehaviour
{
    int totalCount;

    /// <summary>
    /// Running count of processed entries, never reset; it drives the per-frame yield.
    /// </summary>
    int doneCount;

    string sourcesPath = string.Empty;

    string targetPath = string.Empty;

    string filename = "guidang.zip";

    int indicatorStep = 1;
    // Use this for initialization
    void Start()
    {
        sourcesPath = Application.dataPath + "/Zip";
        targetPath = Application.dataPath + "/CompressZip";
        Debug.Log("sourcesPaht is:" + sourcesPath + "   " + targetPath);
        StartCoroutine(StartUnZip());
    }

    private IEnumerator StartUnZip()
    {
        string uri = "file:///" + sourcesPath + "/" + filename;
        WWW www = new WWW(uri);
        Debug.Log("uri is:" + uri);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("loading is faile" + www.error);
            yield break;
        }
        if (www.isDone)
        {
            Debug.Log("www is success");
        }
        if (!Directory.Exists(targetPath))
        {
            Directory.CreateDirectory(targetPath);
        }
        // The archive is written into targetPath, the same folder it is then unpacked into.
        File.WriteAllBytes(targetPath + "/" + filename, www.bytes);

        StartCoroutine(UnzipWithPath(targetPath + "/" + filename));
    }
    public IEnumerator UnzipWithPath(string path)
    {
        Debug.Log("paht is:" + path);
        // For example .../CompressZip/guidang.zip gives .../CompressZip, so entries land beside
        // the archive.
        string dirPath = path.Substring(0, path.LastIndexOf('/'));
        Debug.Log("dirpath is:" + dirPath);

        ZipEntry zip = null;
        ZipInputStream zipInStream = null;
        Debug.Log("[----------------------------");
        zipInStream = new ZipInputStream(File.OpenRead(path));
        Debug.Log("++++++++++++++++++++++++++");
        while ((zip = zipInStream.GetNextEntry()) != null)
        {
            Debug.Log("name is:" + zip.Name + " zipStream " + zipInStream);
            UnzipFile(zip, zipInStream, dirPath);
            doneCount++;
            if (doneCount % indicatorStep == 0)
            {
                yield return new WaitForEndOfFrame();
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
        Debug.Log("解压完成：" + path);

    }

    /// <summary>
    /// An empty name or one resolving outside dirPath returns without touching the disk. The
    /// finally block closes the stream again after the normal Close, which has no further effect on
    /// an already closed FileStream.
    /// </summary>
    static void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
    {
        FileStream fileStream = null;
        try
        {
            if (!string.IsNullOrEmpty(zip.Name) && IsInsideDirectory(dirPath, dirPath + "/" + zip.Name))
            {
                string filePath = dirPath + "/" + zip.Name;
                Debug.Log("filePath----" + filePath);
                if (IsDirectory(filePath))
                {
                    Debug.Log("Create  file paht " + filePath);
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }
                    return;
                }

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    Debug.Log("Delete filePath");
                }

                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                fileStream = File.Create(filePath);
                int readLen = 2048;
                byte[] buffer = new byte[2048];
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
        catch (Exception)
        {
            throw;
        }
        finally
        {
            if (fileStream != null)
            {
                fileStream.Close();
            }
        }
    }

    /// <summary>
    /// The base gets exactly one trailing separator, so /data/CompressZip2/x does not count as
    /// inside /data/CompressZip.
    /// </summary>
    private static bool IsInsideDirectory(string dirPath, string filePath)
    {
        string basePath = Path.GetFullPath(dirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(filePath);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Zip directory entries end in '/'. The path passed here is dirPath plus '/' plus a non-empty
    /// entry name, so it is never empty when indexed.
    /// </summary>
    static
            bool IsDirectory(string path)
    {
        //目录的尾部有斜杠 
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }
}
