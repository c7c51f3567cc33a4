/*
 * Writes or appends text to a file, creating the directory first.
 */
using UnityEngine;
using System.IO;

public class FileManager : Singleton<FileManager>
{
    public void SaveUserData(string fileName, string content, string path, bool overwrite)
    {
        Directory.CreateDirectory(path);
        if (overwrite)
        {
            // path and fileName are joined as plain strings, so path needs a trailing separator,
            // as in "saves/" plus "user.txt".
            File.WriteAllText(path + fileName, content);
        }
        else
        {
            File.AppendAllText(path + fileName, content);
        }
    }
}
