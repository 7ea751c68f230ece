/*
 * Resolves assemblies the runtime cannot find, either from assemblies already loaded in the
 * current AppDomain or from deflate-compressed manifest resources of the executing assembly.
 * Attach subscribes ResolveAssembly to AppDomain.AssemblyResolve, so it has to run before any code
 * touches an embedded library. ResolveAssembly turns the requested name into a lowercase lookup
 * key and maps it through assemblyNames to a resource name. LoadStream inflates that resource into
 * memory and Assembly.Load loads the bytes. Names that cannot be resolved are stored in a
 * lock-guarded negative cache, so later requests for them return null at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace Costura
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Guards nullCache, since AssemblyResolve can be raised on several threads at once.
        /// </summary>
        private static readonly object nullCacheLock = new object();
        /// <summary>
        /// Negative cache keyed by the full requested name; only the presence of a key is checked,
        /// never its bool value.
        /// </summary>
        private static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Maps a lowercase simple name, prefixed with the culture name for satellite assemblies,
        /// to a manifest resource name; a ".zip" suffix marks a deflate-compressed resource.
        /// </summary>
        private static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            // Keys must be lowercase because ReadFromEmbeddedResources lowercases the requested
            // name before the lookup.
            assemblyNames.Add("log4net", "costura.log4net.dll.zip");
            assemblyNames.Add("modbus", "costura.modbus.dll.zip");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.zip");
        }

        private static string CultureToString(System.Globalization.CultureInfo culture)
        {
            // A null culture becomes the empty string, so it compares equal to a neutral culture,
            // whose Name is also empty.
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches by simple name and culture only, case-insensitively, so an already loaded
        /// assembly satisfies the request whatever its version or public key token.
        /// </summary>
        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (String.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && String.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        private static void CopyTo(Stream source, Stream destination)
        {
            // Copies in 81920-byte chunks until Read returns 0.
            var buffer = new byte[81920];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// A ".zip" resource is inflated in full into a MemoryStream rewound to 0, which gives the
        /// caller a seekable stream with a known Length, as ReadStream needs. The using blocks
        /// dispose only the resource and deflate streams; the caller owns the returned
        /// MemoryStream.
        /// </summary>
        private static Stream LoadStream(string fullname)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            if (fullname.EndsWith(".zip"))
            {
                using (var stream = executingAssembly.GetManifestResourceStream(fullname))
                using (var deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(deflateStream, memStream);
                    memStream.Position = 0;
                    return memStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullname);
        }

        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                // Returns null when the name has no entry in the map.
                return LoadStream(resourceName);
            }
            return null;
        }

        private static byte[] ReadStream(Stream stream)
        {
            // Sizes the buffer from Length, so the stream must be seekable.
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Example: "Newtonsoft.Json, Culture=neutral" gives the key "newtonsoft.json" and the
        /// resource "costura.newtonsoft.json.dll.zip". A name "Foo" with culture "de" gives the key
        /// "de.foo".
        /// </summary>
        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var name = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, name);
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, name))
            {
                if (stream == null)
                {
                    // A name with no embedded resource returns null, and ResolveAssembly then adds
                    // it to the negative cache.
                    return null;
                }
                assemblyData = ReadStream(stream);
            }

            using (var stream = LoadStream(symbolNames, name))
            {
                // When a symbols resource exists, the assembly is loaded together with its
                // symbols; otherwise it is loaded from its bytes alone.
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }

        /// <summary>
        /// Checks run in this order: negative cache, already loaded assemblies, embedded resources,
        /// then the retargetable fallback.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var name = new AssemblyName(e.Name);
            var existingAssembly = ReadExistingAssembly(name);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, name);
            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // The name is cached before the fallback runs, whether or not the fallback
                    // succeeds.
                    nullCache[e.Name] = true;
                }
                // This is an equality test, so the fallback happens only when Retargetable is the
                // sole flag set.
                if (name.Flags == AssemblyNameFlags.Retargetable)
                {
                    assembly = Assembly.Load(name);
                }
            }

            return assembly;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Costura", "IL0000")]
        public static void Attach()
        {
            // Each call adds another subscription, so calling this twice runs the handler twice
            // per resolve event.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
