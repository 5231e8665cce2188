using System;
using System.Drawing;
using System.IO;

namespace SelvoVan.CommonClasses
{
    /// <summary>
    /// The binary part of an HTTP message, such as an event's image.
    /// </summary>
    public class HttpMessageObjectBinary
    {
        private byte[] content;

        public byte[] Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }
    }

    /// <summary>
    /// One buffer kept in the BinaryDatabase.
    /// </summary>
    public class BinaryDatabaseEntry
    {
        private readonly string fileName;

        public BinaryDatabaseEntry(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The full path of the file that holds the buffer.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
        }
    }

    /// <summary>
    /// A file-backed store of buffers, one file each, in the folder "BinaryDatabase" under the
    /// temporary folder.
    /// </summary>
    public static class BinaryDatabase
    {
        private static readonly string folder = Path.Combine(Path.GetTempPath(), "BinaryDatabase");

        /// <summary>
        /// Writes the buffer to a new file with a unique name; a null buffer writes an empty file.
        /// </summary>
        public static BinaryDatabaseEntry Write(byte[] buffer)
        {
            Directory.CreateDirectory(folder);
            string fileName = Path.Combine(folder, Guid.NewGuid().ToString());
            File.WriteAllBytes(fileName, buffer ?? new byte[0]);
            return new BinaryDatabaseEntry(fileName);
        }

        /// <summary>
        /// Decodes the entry's file from memory, so the file is not kept open.
        /// </summary>
        public static Image GetImage(BinaryDatabaseEntry entry)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(entry.FileName)));
        }
    }
}
