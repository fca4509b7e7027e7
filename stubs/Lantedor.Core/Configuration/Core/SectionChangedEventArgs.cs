// Stub (maker's library): the section before and after its file changed.
using System;

namespace Lantedor.Configuration.Core
{
    public sealed class SectionChangedEventArgs<T> : EventArgs
    {
        public SectionChangedEventArgs(T oldSection, T newSection)
        {
            OldSection = oldSection;
            NewSection = newSection;
        }

        public T OldSection { get; }

        public T NewSection { get; }
    }
}
