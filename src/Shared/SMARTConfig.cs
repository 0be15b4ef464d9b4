using System;
using System.IO;

namespace SuperMetroidAutoRepointTool
{
    /// <summary>
    /// The program's own settings, with the config of the project they point at.
    /// </summary>
    public class SMARTConfig
    {
        public string Projectdir;
        public string Assembler;
        public string SMILEexe;
        public ProjectConfig projectConfig;

        public SMARTConfig()
        {
            LoadDefaults();
            projectConfig = new ProjectConfig(Projectdir);
        }

        public SMARTConfig(SMARTConfig copyData)
        {
            Projectdir = copyData.Projectdir;
            Assembler = copyData.Assembler;
            SMILEexe = copyData.SMILEexe;
            projectConfig = new ProjectConfig(copyData.projectConfig);
        }

        public void LoadDefaults()
        {
            Projectdir = "";
            Assembler = "";
            SMILEexe = "";
        }

        /// <summary>
        /// The path as seen from the folder basePath, or the path itself when it has no relative form.
        /// </summary>
        public static string GetRelativePath(string basePath, string path)
        {
            if (string.IsNullOrEmpty(path))
                return "";
            Uri folder = new Uri(Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri relative = folder.MakeRelativeUri(new Uri(Path.GetFullPath(path)));
            return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
