// Stub (maker's library): lets a plug-in loaded into another program's process find its dependencies: an
// assembly the runtime cannot find is loaded by name from the folder of the assembly that created the resolver.
using System;
using System.IO;
using System.Reflection;

namespace Lantedor
{
    public sealed class AssemblyResolver
    {
        private readonly string m_directory;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AssemblyResolver()
        {
            m_directory = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string path = Path.Combine(m_directory, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
