using System;
using System.IO;
using System.Xml;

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
            // Defaults first, so that with no settings file every path is an empty string rather
            // than null.
            LoadDefaults();
            // the saved settings first: the project config is that of their project folder
            if (File.Exists(MainForm.SettingsFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(MainForm.SettingsFile);
                Projectdir = doc.DocumentElement["Projectdir"]?.InnerText ?? "";
                Assembler = doc.DocumentElement["Assembler"]?.InnerText ?? "";
                SMILEexe = doc.DocumentElement["SMILEexe"]?.InnerText ?? "";
            }
            // Built only after Projectdir is settled, so the project config read is that of the
            // saved folder.
            projectConfig = new ProjectConfig(Projectdir);
        }

        public SMARTConfig(SMARTConfig copyData)
        {
            Projectdir = copyData.Projectdir;
            Assembler = copyData.Assembler;
            SMILEexe = copyData.SMILEexe;
            // The project config is copied, not shared, so edits to the copy leave the original as
            // it was.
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
            // The trailing separator makes the URI a folder: "C:\proj" and "C:\proj\a.asm" give
            // "a.asm", while without it they give "proj/a.asm".
            Uri folder = new Uri(Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri relative = folder.MakeRelativeUri(new Uri(Path.GetFullPath(path)));
            if (relative.IsAbsoluteUri) // another drive or share: no relative form
                return path;
            // URIs escape spaces as %20 and use '/': both are undone here.
            return Uri.UnescapeDataString(relative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
