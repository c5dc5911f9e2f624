// Stand-in for the update server that tells the newest version of the program. The server is not
// here: the newest version is the first line of the file that the environment variable
// FENROVAN_UPDATE_FILE names; without such a file the server offers none.
using System;
using System.IO;

namespace fenroVan
{
    public static class UpdateServer
    {
        /// <summary>
        /// The newest version offered, or null for none.
        /// </summary>
        public static Version GetNewestVersion()
        {
            string pFile = Environment.GetEnvironmentVariable("FENROVAN_UPDATE_FILE");
            Version aVersion;
            if (string.IsNullOrEmpty(pFile) || !File.Exists(pFile))
                return null;
            using (StreamReader aReader = new StreamReader(pFile))
                return Version.TryParse((aReader.ReadLine() ?? "").Trim(), out aVersion) ? aVersion : null;
        }
    }
}
