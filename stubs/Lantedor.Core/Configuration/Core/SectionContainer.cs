// Stub (maker's library): holds a configuration section and reads it again when its file changes.
using System;
using System.IO;

namespace Lantedor.Configuration.Core
{
    public sealed class SectionContainer<T> where T : class
    {
        private readonly Func<T> m_read;
        private readonly FileSystemWatcher m_watcher;

        public SectionContainer(string path, Func<T> read)
        {
            m_read = read;
            Section = read();
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (Path.IsPathRooted(path) && Directory.Exists(directory))
            {
                m_watcher = new FileSystemWatcher(directory, Path.GetFileName(path));
                m_watcher.Changed += (s, e) => Reload();
                m_watcher.Created += (s, e) => Reload();
                m_watcher.EnableRaisingEvents = true;
            }
        }

        public T Section { get; private set; }

        public event EventHandler<SectionChangedEventArgs<T>> Changed;

        /// <summary>Reads the file again and tells the listeners.</summary>
        public void Reload()
        {
            T previous = Section;
            try
            {
                Section = m_read();
            }
            catch (Exception ex) when (ex is IOException || ex is System.Xml.XmlException)
            {
                // The writer still holds the file; its next change event reads it again.
                return;
            }
            Changed?.Invoke(this, new SectionChangedEventArgs<T>(previous, Section));
        }
    }
}
