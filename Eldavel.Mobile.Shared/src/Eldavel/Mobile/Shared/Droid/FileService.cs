/*
 * Backs up the app's database file, picture tree and log files into a staging folder, packs them
 * into two zip archives placed beside that folder, then deletes the staging folder. ExportData
 * shows a progress dialog, runs ExportDataProcess on a pool thread, and that method calls
 * ExportZip twice before removing the staging folder. ImportData restores the database and
 * pictures from the unzipped staging folder, not from the archives. The static dialog field is the
 * only state shared between calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Eldavel.Mobile.Shared.Logging;
using Java.Util.Zip;

namespace Eldavel.Mobile.Shared.Droid
{
    public static class FileService
    {
        /// <summary>
        /// Holds the dialog of the export in progress; it is reset to null once an export ends.
        /// </summary>
        static ProgressDialog _dialog;
        public static async Task ExportData(Activity activity)
        {
            try
            {
                // Hides a dialog left from an earlier call before it is replaced.
                if (_dialog != null)
                    _dialog.Hide();

                _dialog = Util.ShowProgressDialog(activity, @"Exporting ...!");
                _dialog.Show();

                CreateDirectory(AppSettings.DBBackupPath);

                // ConfigureAwait(true) resumes on the captured context, so the toast and the
                // dialog dismissal after the await run there.
                await Task.Run(() =>
                {
                    ExportDataProcess();
                })
                .ConfigureAwait(true);

                Util.MessageBox(activity, "Success", ToastLength.Long);
            }
            catch (Exception ex)
            {
                // Failures are only logged; no success toast is shown, and the finally block still
                // closes the dialog.
                Logger.LogException(nameof(FileService), nameof(ExportData), ex.Message, ex, ex.StackTrace);
            }
            finally
            {
                if (_dialog != null)
                    _dialog.Dismiss();
                _dialog = null;
            }
        }

        static void ExportDataProcess()
        {
            // Export Database
            var destination = Path.Combine(AppSettings.DBBackupPath, AppSettings.DatabaseFileName);
            // FileMode.Open throws if the database file is missing, which ends the export before
            // anything else is copied.
            using (var inStream = new BinaryReader(new FileStream(AppSettings.DbPath, FileMode.Open)))
            {
                using (var outStream = new BinaryWriter(new FileStream(destination, FileMode.Create)))
                {
                    // Copies in 2048-byte chunks until Read returns 0; FileMode.Create above
                    // truncates any earlier backup copy.
                    byte[] memory = new byte[2048];
                    int length;
                    while ((length = inStream.Read(memory, 0, memory.Length)) > 0)
                        outStream.Write(memory, 0, length);
                }
            }

            // Export Pictures
            var pictureBackDir = Path.Combine(AppSettings.DBBackupPath, AppSettings.PictureFileName);
            CreateDirectory(pictureBackDir);

            if (Directory.Exists(AppSettings.PicturesPath))
            {
                // Directories are recreated first so that each File.Copy below has an existing
                // target folder.
                foreach (string dirPath in Directory.GetDirectories(AppSettings.PicturesPath, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(dirPath.StringReplace(AppSettings.PicturesPath, pictureBackDir));

                // Copy files and replace the current
                if (Directory.Exists(AppSettings.PicturesPath))
                {
                    foreach (string newPath in Directory.GetFiles(AppSettings.PicturesPath, "*.*", SearchOption.AllDirectories))
                        File.Copy(newPath, newPath.StringReplace(AppSettings.PicturesPath, pictureBackDir), true);
                }
            }

            // Export Log File
            var logBackDir = Path.Combine(AppSettings.DBBackupPath, AppSettings.LoggerFolderName);
            CreateDirectory(logBackDir);
            // Creating the log folder itself lets GetFiles run even before any log has been
            // written.
            CreateDirectory(AppSettings.LogFileDir);

            if (Directory.Exists(AppSettings.LogFileDir))
            {
                foreach (string newPath in Directory.GetFiles(AppSettings.LogFileDir, "*.*", SearchOption.AllDirectories))
                    File.Copy(newPath, newPath.StringReplace(AppSettings.LogFileDir, logBackDir), true);
            }

            // Archives go in the parent of the staging folder, because that folder is deleted at
            // the end. For "/storage/App/Backup", idx is 12, giving "/storage/App/" plus the
            // archive name. A path without '/' gives -1, and Substring throws.
            var idx = AppSettings.DBBackupPath.LastIndexOf('/');
            var dataArchivePath = AppSettings.DBBackupPath.Substring(0, idx) + @"/" + AppSettings.BackUpFileName;
            var pictureArchivePath = AppSettings.DBBackupPath.Substring(0, idx) + @"/" + AppSettings.BackUpPicFileName;

            // Union drops duplicate paths. Only .log and .db files enter the data archive; only
            // .jpg files enter the picture archive.
            var fileList = Directory.GetFiles(AppSettings.DBBackupPath, "*.log", SearchOption.AllDirectories)
                                    .Union(Directory.GetFiles(AppSettings.DBBackupPath, "*.db", SearchOption.AllDirectories))
                                    .ToArray();
            ExportZip(fileList, dataArchivePath);
            ExportZip(Directory.GetFiles(AppSettings.DBBackupPath, "*.jpg", SearchOption.AllDirectories), pictureArchivePath);
            // Runs only if both archives were written without an exception, since ExportZip
            // rethrows.
            DeleteDirectory(AppSettings.DBBackupPath);
        }

        static void ExportZip(string[] filenames, string destination)
        {
            // With no files, no archive file is created.
            if (!filenames.Any())
                return;

            var fileStream = new FileStream(destination, FileMode.Create);
            ZipOutputStream zipStream = new ZipOutputStream(fileStream);

            // A failing entry is logged and rethrown, so the export stops before the backup folder
            // is deleted and no success is reported.
            try
            {
                foreach (var fileName in filenames)
                {
                    // The entry name is built from the full path with StringReplace and an empty
                    // string, then its first character is dropped by Substring(1).
                    zipStream.PutNextEntry(new ZipEntry(fileName.StringReplace(AppSettings.DBBackupPath, string.Empty).Substring(1)));

                    var data = File.ReadAllBytes(fileName);
                    zipStream.Write(data);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(FileService), nameof(ExportZip), string.Empty, ex, ex.StackTrace);
                throw;
            }
            finally
            {
                // The zip stream is closed before the file stream it writes to.
                zipStream.CloseEntry();
                zipStream.Close();
                fileStream.Close();
            }
        }

        public static void ImportData(Activity activity)
        {
            try
            {
                // With no staging folder, the folder and its picture subfolder are created for the
                // user to fill, and nothing is imported.
                var isExist = Directory.Exists(AppSettings.DBBackupPath);
                if (!isExist)
                {
                    Util.MessageBox(activity, @"Add files on this folder " + AppSettings.DBBackupPath, ToastLength.Short);
                    CreateDirectory(AppSettings.DBBackupPath);
                    CreateDirectory(Path.Combine(AppSettings.DBBackupPath, AppSettings.PictureFileName));
                    return;
                }

                Util.MessageBox(activity, @"Importing ...!", ToastLength.Short);

                // Import back-up DB
                var sourcePath = Path.Combine(AppSettings.DBBackupPath, AppSettings.DatabaseFileName);
                // Overwrites the live database with the backup copy; a missing backup file throws
                // and is logged.
                using (var inStream = new BinaryReader(new FileStream(sourcePath, FileMode.Open)))
                {
                    using (var outStream = new BinaryWriter(new FileStream(AppSettings.DbPath, FileMode.Create)))
                    {
                        byte[] memory = new byte[2048];
                        int length;
                        while ((length = inStream.Read(memory, 0, memory.Length)) > 0)
                            outStream.Write(memory, 0, length);
                    }
                }

                // Import back-up pictures
                var sourcePicDir = Path.Combine(AppSettings.DBBackupPath, AppSettings.PictureFileName);
                CreateDirectory(sourcePicDir);

                // Mirrors the backup picture folders into the live pictures path before copying
                // files over existing ones.
                foreach (string dirPath in Directory.GetDirectories(sourcePicDir, "*", SearchOption.AllDirectories))
                    Directory.CreateDirectory(dirPath.StringReplace(sourcePicDir, AppSettings.PicturesPath));

                // Copy files and replace the current
                foreach (string newPath in Directory.GetFiles(sourcePicDir, "*.*", SearchOption.AllDirectories))
                    File.Copy(newPath, newPath.StringReplace(sourcePicDir, AppSettings.PicturesPath), true);

                Util.MessageBox(activity, @"Success", ToastLength.Long);
                // Opens the main activity after a successful restore.
                Util.Isync.StartAct(activity, ActivityList.Main);
            }
            catch (Exception ex)
            {
                // The operation is logged under its progress text rather than the method name.
                Logger.LogException(nameof(FileService), @"Importing ...!", string.Empty, ex, ex.StackTrace);
            }
        }

        public static void CreateDirectory(string path)
        {
            // Create is skipped when the directory already exists.
            var dir = new DirectoryInfo(path);
            if (!dir.Exists)
                dir.Create();
        }

        public static void DeleteDirectory(string path)
        {
            // Deletes recursively, including every archived source file in the staging folder.
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }
    }
}
