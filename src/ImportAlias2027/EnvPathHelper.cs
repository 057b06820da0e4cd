using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace ImportAlias2027
{
    public static class EnvPathHelper
    {
        /// <summary>
        /// Moves targetPath to the front of this process's PATH and drops other entries that
        /// resolve to the same directory. A null or blank target throws.
        /// </summary>
        public static void RepositionPathToFront(string targetPath)
        {
            if (string.IsNullOrWhiteSpace(targetPath))
                throw new ArgumentException("Target path cannot be null or empty.", nameof(targetPath));

            string currentPath = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            string normalizedTarget = Path.GetFullPath(targetPath);

            // Split the current PATH into individual entries
            string[] pathDirectories = currentPath.Split(Path.PathSeparator);

            // OS-aware comparison. Use OrdinalIgnoreCase on Windows, and Ordinal on Linux/macOS.
            StringComparison comparisonType = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            // Check if target is already the first non-empty entry
            string firstDir = pathDirectories.FirstOrDefault(p => !string.IsNullOrWhiteSpace(p));
            // If the first non-empty entry already resolves to the target, PATH is left as it is,
            // so repeated calls don't rewrite it.
            if (firstDir != null)
            {
                try
                {
                    if (Path.GetFullPath(firstDir).Equals(normalizedTarget, comparisonType))
                    {
                        return; // Already at front, do nothing
                    }
                }
                catch (Exception) 
                { 
                    // Fallback string comparison if GetFullPath fails on malformed paths
                    if (firstDir.Trim().Equals(targetPath.Trim(), comparisonType)) 
                        return; 
                }
            }

            // Rebuild the PATH: Target path first, followed by the rest (excluding duplicates)
            var updatedPath = pathDirectories
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Where(p => 
                {
                    // An entry that GetFullPath rejects falls back to a trimmed text comparison,
                    // so one malformed entry doesn't stop the rebuild. Blank entries were already
                    // dropped.
                    try 
                    { 
                        return !Path.GetFullPath(p).Equals(normalizedTarget, comparisonType); 
                    }
                    catch (Exception) 
                    { 
                        return !p.Trim().Equals(targetPath.Trim(), comparisonType); 
                    }
                })
                .ToList();

            // Insert target path at index 0
            updatedPath.Insert(0, targetPath);

            // Recombine and update the environment variable for the current process only
            string finalPath = string.Join(Path.PathSeparator.ToString(), updatedPath);
            // This sets process scope only. User and machine PATH stay unchanged, and child
            // processes started afterwards inherit the new value.
            Environment.SetEnvironmentVariable("PATH", finalPath, EnvironmentVariableTarget.Process);
        }
    }
}
