/*
 * Keeps one GameData as JSON in the file named by the constructor's directory and file name.
 */
using System.IO;
using UnityEngine;

public class FileDataHandler
{
    private string dataDirPath = "";
    private string dataFileName = "";

    public FileDataHandler(string dataDirPath, string dataFileName)
    {
        this.dataDirPath = dataDirPath;
        this.dataFileName = dataFileName;
    }

    /// <summary>
    /// Null when there is no save file yet.
    /// </summary>
    public GameData Load()
    {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        if (!File.Exists(fullPath))
        {
            return null;
        }
        return JsonUtility.FromJson<GameData>(File.ReadAllText(fullPath));
    }

    public void Save(GameData data)
    {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        // Missing folders are created first, because WriteAllText fails when the directory does
        // not exist; the true flag pretty-prints the JSON.
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
        File.WriteAllText(fullPath, JsonUtility.ToJson(data, true));
    }
}
