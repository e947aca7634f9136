/*
 * Keeps up to ten XML backups of a DataSet in a folder, named "{base}_bak NN.xml". It creates the
 * folder if needed. When ten or more files match "{base}_bak*", it deletes the one with the oldest
 * LastWriteTime, taking the first match if there is a tie. It then writes to the lowest free
 * number from 01 to 10. For example, if 01–10 exist and 03 is oldest, 03 is deleted and rewritten.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace torsalin
{
    public class FileBackupChain
    {
        public static void BackupDataset(string path, string baseFileName, DataSet dataToBackup)
        {
            var dInfo = new DirectoryInfo(path);
            if (!dInfo.Exists)
            {
                dInfo.Create();
            }
            var dirFileInfos = dInfo.GetFileSystemInfos(string.Format("{0}_bak*",baseFileName));

            // Only one file is removed per call, even if more than ten match.
            if (dirFileInfos.Count() >= 10)
            {
                // only keep a maximum of 10 backups
                var minWriteTime = dirFileInfos.Min(fileInfo => fileInfo.LastWriteTime);
                var lru = dirFileInfos.First(file => file.LastWriteTime == minWriteTime);
                lru.Delete();
            }
            // save the backup with the next number
            for (var iFileNumber = 1; iFileNumber <= 10; iFileNumber++)
            {
                // The name is formatted with two digits, such as "x_bak 07.xml", so the search is
                // for one exact name.
                var backupFiles = Directory.EnumerateFiles(path, string.Format("{0}_bak {1:00}.xml",baseFileName, iFileNumber));
                if (backupFiles.Count()==0)
                {
                    // found our number to save
                    dataToBackup.WriteXml(Path.Combine(path, string.Format("{0}_bak {1:00}.xml", baseFileName, iFileNumber)));
                    break;
                }

            }
        }
    }
}
