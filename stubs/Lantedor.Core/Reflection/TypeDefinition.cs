// Stub (maker's library): a type known by its assembly-qualified name: its full name and its assembly's name.
using System.Reflection;

namespace Lantedor.Reflection
{
    public class TypeDefinition
    {
        public TypeDefinition(string assemblyQualifiedName)
        {
            int comma = assemblyQualifiedName.IndexOf(',');
            FullName = comma < 0 ? assemblyQualifiedName : assemblyQualifiedName.Substring(0, comma).Trim();
            Assembly = comma < 0 ? new AssemblyName() : new AssemblyName(assemblyQualifiedName.Substring(comma + 1).Trim());
        }

        public string FullName { get; private set; }

        public AssemblyName Assembly { get; private set; }
    }
}
