/*
 * Stores byte arrays as files in a named folder under the app's local storage, adding a ".jpg"
 * suffix to each name. Path building and folder lookup are shared, so reads, deletes and saves
 * resolve the same name to the same file. The folder is created on first use.
 */
using System;
using System.Threading.Tasks;
using Zaldenia.Core.Common;
using PCLStorage;

namespace Zaldenia.Core.Controllers
{
    public static class FileController
    {
        /// <summary>
        /// Blank names give null; otherwise "avatar" becomes avatar.jpg inside the storage folder.
        /// </summary>
        public static async Task<string> GetFilePath(string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                var storage = await GetFileStorageFolder();
                return PortablePath.Combine(storage.Path, fileName + ".jpg");
            }
            return null;
        }

        public static async Task<byte[]> GetFile(string fileName)
        {
            try
            {
                // A blank name, a missing file or any exception while reading all end in null.
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    var path = await GetFilePath(fileName);

                    var file = await FileSystem.Current.GetFileFromPathAsync(path);
                    if (file != null)
                    {
                        using (var stream = await file.OpenAsync(PCLStorage.FileAccess.Read))
                        {
                            var bytes = new byte[stream.Length];
                            await stream.ReadAsync(bytes, 0, (int) stream.Length);
                            return bytes;
                        }
                    }
                }
            }
            catch (Exception)
            {
                Debug.WriteLine($"[FileController][{nameof(SaveFile)}] - Could not read file");
            }

            return null;
        }

        public static async Task DeleteFile(string fileName)
        {
            // Blank names and missing files are ignored. Unlike the other methods, errors here
            // reach the caller.
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                var file = await FileSystem.Current.GetFileFromPathAsync(await GetFilePath(fileName));

                if (file != null)
                {
                    await file.DeleteAsync();
                }
            }
        }

        public static async Task<bool> SaveFile(string fileName, byte[] bytes)
        {
            try
            {
                // Null or empty data writes nothing and returns false. Any exception during
                // delete, create or write also yields false.
                if (bytes?.Length > 0)
                {
                    // Removes any earlier copy, and ReplaceExisting below overwrites one should it
                    // still exist.
                    await DeleteFile(fileName);
                    var storage = await GetFileStorageFolder();
                    var file = await storage.CreateFileAsync(fileName + ".jpg", CreationCollisionOption.ReplaceExisting);

                    // Disposing the stream at the end of the block closes the written file before
                    // true is returned.
                    using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                Debug.WriteLine($"[FileController][{nameof(SaveFile)}] - Could not save file");
            }

            return false;
        }

        static async Task<PCLStorage.IFolder> GetFileStorageFolder()
        {
            // OpenIfExists creates the folder on the first call and reuses it afterwards.
            return await FileSystem.Current.LocalStorage.CreateFolderAsync(Constants.FileStoragePath, PCLStorage.CreationCollisionOption.OpenIfExists);
        }
    }
}
