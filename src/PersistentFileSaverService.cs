using System.IO;
using UnityEngine;

/// <summary>
/// Writes files under Application.persistentDataPath; paths are relative to it.
/// </summary>
public class PersistentFileSaverService : IFileSaverService
{
    public void SaveFileString(string filePath, string data)
    {
        // A path may name folders (data/singlePlayerBattleSite/...), made on the first save.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Application.persistentDataPath, filePath)));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, filePath), data);
    }

    public void SaveFileByteArray(string filePath, byte[] data)
    {
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filePath), data);
    }
}
