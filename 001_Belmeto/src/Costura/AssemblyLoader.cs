/*
 * Serves assemblies that the runtime cannot find from deflate-compressed manifest resources in the
 * executing assembly. Attach subscribes ResolveAssembly to the AppDomain's AssemblyResolve event,
 * and it does this only once. Each request is first matched against assemblies that are already
 * loaded. Next it is looked up in the table of names to resources that the static constructor
 * fills, and it is loaded from bytes, together with its symbols when a symbol resource exists.
 * Names that resolve to nothing are recorded in a locked cache, so later requests for them return
 * null at once.
 */
namespace Costura
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;

    static class AssemblyLoader
    {
        /// <summary>
        /// Guards only nullCache, because the resolve handler can be entered on several threads at
        /// once.
        /// </summary>
        static readonly object nullCacheLock = new object();
        static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Keys are lowercase simple names, prefixed with the culture name for culture-specific
        /// assemblies, such as "de.foo". Values are manifest resource names.
        /// </summary>
        static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        /// <summary>
        /// Uses the same keys as assemblyNames; a hit makes the assembly load together with its
        /// symbol bytes.
        /// </summary>
        static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();
        /// <summary>
        /// Stays 0 until the first Attach, then becomes 1; the atomic exchange lets only one caller
        /// subscribe the handler.
        /// </summary>
        static int isAttached;

        static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches on simple name and culture only, ignoring case, so any loaded version is
        /// accepted; a null culture compares as the empty string.
        /// </summary>
        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                var isSameAssemblyName = string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase);
                var isSameCulture = string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase);
                if (isSameAssemblyName && isSameCulture)
                {
                    return assembly;
                }
            }

            return null;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        static Stream LoadStream(string fullname)
        {
            var current = Assembly.GetExecutingAssembly();

            // Compressed resources are inflated into a MemoryStream rewound to position 0, so the
            // copy outlives the deflate stream that is disposed here. Other names return the raw
            // resource stream.
            if (fullname.EndsWith(".compressed"))
            {
                using (var stream = current.GetManifestResourceStream(fullname))
                using (var compressStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var target = new MemoryStream();
                    CopyTo(compressStream, target);
                    target.Position = 0;
                    return target;
                }
            }
            return current.GetManifestResourceStream(fullname);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // Builds the same key that the tables use: name "Foo" with culture "de" becomes
            // "de.foo", and with the invariant culture it stays "foo".
            var assemblyName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                assemblyName = requestedAssemblyName.CultureInfo.Name + "." + assemblyName;
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, assemblyName))
            {
                if (stream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(stream);
            }

            using (var stream = LoadStream(symbolNames, assemblyName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    // This overload loads the image with its symbol bytes, so debug information is
                    // available for the embedded assembly.
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var requestedAssemblyName = new AssemblyName(e.Name);

            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);

            if (assembly == null)
            {
                // cache missing assembly to avoid computing the lookup key + two failing TryGetValue calls over and over again
                lock (nullCacheLock)
                {
                    nullCache[e.Name] = true;
                }

                // The fallback to a normal load by name runs only when Flags is exactly
                // Retargetable.
                if (requestedAssemblyName.Flags == AssemblyNameFlags.Retargetable)
                {
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        static AssemblyLoader()
        {
            // Runs once per AppDomain, mapping each embedded dependency to its compressed
            // resource; a duplicate key here would throw from Add.
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            assemblyNames.Add("belmeto.common", "costura.belmeto.common.dll.compressed");
            assemblyNames.Add("belmeto.logger.parser.symphoniepro", "costura.belmeto.logger.parser.symphoniepro.dll.compressed");
            assemblyNames.Add("belmeto.symprocommon", "costura.belmeto.symprocommon.dll.compressed");
            assemblyNames.Add("portalstrings", "costura.portalstrings.dll.compressed");
        }

        public static void Attach()
        {
            // Exchange returns the previous value, so any call after the first sees 1 and returns
            // without adding a second handler.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
