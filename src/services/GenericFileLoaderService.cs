/*
 * Reads a whole text file into a cached string, logging an error and caching an empty string when
 * the path is missing; GetFile returns the last loaded text.
 */
using System;
using System.IO;

namespace jalnemex.strategy.services
{
   public class GenericFileLoaderService : IStringFileLoaderService
   {
      private string _file;

      public string LoadFile( string filePath )
      {
         var path = filePath;
         if (!File.Exists(path))
         {
            UnityEngine.Debug.LogError("File doesn't exist! " + filePath);
         }
         _file = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
         return _file;
      }

      public string GetFile()
      {
         return _file;
      }

      public event Action Success;
      public event Action Failure;
   }
}
