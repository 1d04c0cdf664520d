// Stand-in for the Ninject conventions extension: one convention scan.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Ninject.Extensions.Conventions.BindingGenerators;
using Ninject.Syntax;

namespace Ninject.Extensions.Conventions.Syntax
{
    /// <summary>Carries one scan from its assemblies to the bindings of the types it selects.</summary>
    internal class ConventionSyntax : IFromSyntax, IIncludingNonePublicTypesSelectSyntax, IBindSyntax
    {
        private readonly IBindingRoot m_Root;
        private readonly List<Assembly> m_Assemblies = new List<Assembly>();
        private bool m_IncludeNonPublic;
        private Func<Type, bool> m_Filter = t => true;

        public ConventionSyntax(IBindingRoot root)
        {
            m_Root = root;
        }

        public IIncludingNonePublicTypesSelectSyntax FromAssembliesInPath(string path)
        {
            var files = Directory.GetFiles(path)
                .Where(f => f.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
            foreach (var file in files)
            {
                try
                {
                    m_Assemblies.Add(Assembly.LoadFrom(file));
                }
                catch (Exception e) when (e is BadImageFormatException || e is FileLoadException)
                {
                    // A native library, or an assembly that cannot be loaded here, holds no types to bind.
                }
            }

            return this;
        }

        public ISelectSyntax IncludingNonePublicTypes()
        {
            m_IncludeNonPublic = true;
            return this;
        }

        public IBindSyntax Select(Func<Type, bool> filter)
        {
            m_Filter = filter;
            return this;
        }

        public void BindWith(IBindingGenerator generator)
        {
            foreach (var type in m_Assemblies.Distinct().SelectMany(TypesOf).Where(m_Filter))
            {
                generator.CreateBindings(type, m_Root);
            }
        }

        private IEnumerable<Type> TypesOf(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose dependencies are missing are left out; the others still count.
                types = e.Types.Where(t => t != null).ToArray();
            }

            return types.Where(t => m_IncludeNonPublic || t.IsVisible);
        }
    }
}
