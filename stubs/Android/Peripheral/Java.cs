// Stand-in for the Android platform (Mono.Android): Java.IO.File on System.IO, Java.Util.Zip on
// System.IO.Compression, and the Java.Nio.Channels namespace that is only imported.
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Java.IO
{
    public interface ISerializable
    {
    }

    public class File : Java.Lang.Object, ISerializable
    {
        readonly string _path;

        public File(string pathname)
        {
            _path = pathname;
        }

        public File(File parent, string child)
        {
            _path = System.IO.Path.Combine(parent._path, child);
        }

        public string AbsolutePath => System.IO.Path.IsPathRooted(_path) ? _path : System.IO.Path.Combine(Directory.GetCurrentDirectory(), _path);

        public string Name => System.IO.Path.GetFileName(_path.TrimEnd('/'));

        public bool IsDirectory => Directory.Exists(_path);

        /// <summary>
        /// The folder's files and folders, or null when this is not a folder.
        /// </summary>
        public File[] ListFiles()
        {
            return IsDirectory ? Directory.GetFileSystemEntries(_path).Select(p => new File(this, System.IO.Path.GetFileName(p))).ToArray() : null;
        }
    }
}

namespace Java.Util.Zip
{
    public class ZipEntry
    {
        public ZipEntry(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class ZipOutputStream
    {
        readonly ZipArchive _archive;
        Stream _entry;

        public ZipOutputStream(Stream output)
        {
            _archive = new ZipArchive(output, ZipArchiveMode.Create);
        }

        /// <summary>
        /// Closes the current entry, if any, and starts the next.
        /// </summary>
        public void PutNextEntry(ZipEntry e)
        {
            CloseEntry();
            _entry = _archive.CreateEntry(e.Name).Open();
        }

        public void Write(byte[] buffer)
        {
            _entry.Write(buffer, 0, buffer.Length);
        }

        public void CloseEntry()
        {
            _entry?.Dispose();
            _entry = null;
        }

        /// <summary>
        /// Writes the central directory and closes the underlying stream, as Java does.
        /// </summary>
        public void Close()
        {
            CloseEntry();
            _archive.Dispose();
        }
    }
}

namespace Java.Nio.Channels
{
    /// <summary>Placeholder: the namespace is imported but nothing in it is used.</summary>
    public static class JavaNioChannelsNamespace
    {
    }
}
