/*
 * Writes either a string or a byte array to the file at a given path.
 */
using UnityEngine;

public interface IFileSaverService
{
    void SaveFileString(string filePath, string data);

    void SaveFileByteArray(string filePath, byte[] data);
}
