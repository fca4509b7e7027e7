/*
 * Carries a serialized payload with the assembly-qualified name of a type; the Type itself is not
 * serialized and is rebuilt from the name on the first read of Source.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    [DataContract]
    public class CustomMessage
    {
        [DataMember]
        private object m_content;

        [DataMember]
        private string m_assemblyQualifiedName;

        private Type m_source;

        public bool IsLocal { get; set; }

        public Type Source
        {
            get
            {
                if (m_source == null)
                {
                    // Splits at the first comma: for "Ns.Foo, FooAsm" the type name is "Ns.Foo"
                    // and the assembly name is "FooAsm" after trimming spaces.
                    int index = m_assemblyQualifiedName.IndexOf(',');
                    if (index == -1)
                    {
                        throw new ArgumentException("Malformed assembly qualified name.");
                    }

                    string typeName = m_assemblyQualifiedName.Substring(0, index);
                    string assemblyName = m_assemblyQualifiedName.Substring(index + 1, m_assemblyQualifiedName.Length - index - 1).Trim(new [] {' '});
                    var assembly = System.Reflection.Assembly.Load(assemblyName);
                    // Assembly.GetType returns null when the name is not found, so Source can be
                    // null, and the lookup then runs again on the next read.
                    m_source = assembly.GetType(typeName);
                }

                return m_source;
            }

            set
            {
                m_source = value; 
                m_assemblyQualifiedName = value.AssemblyQualifiedName;
            }
        }

        public T GetContent<T>()
        {
            if (m_content == null)
            {
                return default(T);
            }

            // A null payload yields default(T); otherwise a mismatched T throws
            // InvalidCastException.
            return (T)m_content;
        }

        public CustomMessage()
        {
        }

        public CustomMessage(object content)
        {
            m_content = content;
        }
    }
}
