/*
 * Saves and loads whole text files under Application.persistentDataPath as UTF-8. Each method
 * catches I/O exceptions and logs them with Debug.LogError instead of throwing. WriteFile and
 * ReadFile report failure through their return value (false or an empty string), so callers such
 * as the tip store treat an unreadable file like an empty one.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace BRAVOLIO
{
    public class FileManager
    {
        public static bool WriteFile(string FileName, string Text)
        {
            try
            {
                // File.Create truncates an existing file, so each call replaces the whole content
                // rather than appending to it.
                using (FileStream fs = File.Create(Application.persistentDataPath + "//" + FileName))
                {
                    using (StreamWriter writer = new StreamWriter(fs, Encoding.UTF8))
                    {
                        writer.Write(Text);
                        writer.Flush();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return false;
            }
            return true;
        }

        public static string ReadFile(string FileName)
        {
            string path = Application.persistentDataPath + "//" + FileName;
            // A missing file is not an error here: it returns the same empty string as a failed
            // read, so callers cannot tell the two apart.
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            string sResult = string.Empty;
            try
            {
                using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader reader = new StreamReader(fs, Encoding.UTF8))
                    {
                        sResult = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return string.Empty;
            }
            return sResult;
        }

        public static void DeleteFile(string FileName)
        {
            string path = Application.persistentDataPath + "/" + FileName;
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }
    }
}
