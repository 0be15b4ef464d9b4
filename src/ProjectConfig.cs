/*
 * Holds the settings of one project and moves them between memory and the config.xml file in the
 * project folder. The path constructor first loads the built-in defaults, then reads the file and
 * replaces only the settings it names. A file that is missing or does not parse is backed up if
 * present and replaced by one written from the defaults. SaveConfig writes every setting back,
 * with ROM paths made relative to the project folder and address ranges as hex attributes. The log
 * level is not kept on the object: it is read into and written from the static Logger.Level, so
 * loading a project changes logging for the whole program.
 */
using System;
using System.Xml;
using System.IO;
using SuperMetroidAutoRepointTool.Forms.Logger;


namespace SuperMetroidAutoRepointTool
{
    public class ProjectConfig
    {

        /// <summary>
        /// After loading, this is an absolute path, or empty when unset; SaveConfig turns it back
        /// into a path relative to the project folder.
        /// </summary>
        public string ROMfile = "";
        public bool fixScroll = false;
        public bool patchQuickmet = false;
        public bool saveNames = false;
        /// <summary>
        /// Each Interval holds the address ranges listed in one config section. For sections whose
        /// names carry a fixed bank, only the 16-bit part is written, and the bank is added back
        /// when the file is read.
        /// </summary>
        public Interval<Address> roomspace = new Interval<Address>();
        public Interval<Address> enemyspace = new Interval<Address>();
        public Interval<Address> enemytypespace = new Interval<Address>();
        public Interval<Address> fx_doorsspace = new Interval<Address>();
        public Interval<Address> roomnamespace = new Interval<Address>();
        public Interval<Address> leveldataspace = new Interval<Address>();
        public Interval<Address> mapdataspace = new Interval<Address>();
        public Interval<Address> demomoviespace = new Interval<Address>();
        public Interval<Address> asmusedspace = new Interval<Address>();
        /// <summary>
        /// Read from the file in base 10, so it must fit 0 to 65535.
        /// </summary>
        public ushort levelBufferAmount = 200;

        // Copy Constructor
        public ProjectConfig(ProjectConfig copyData)
        {
            // The field initializers have already made fresh empty Intervals, so AddInterval fills
            // this object's own Interval from copyData instead of sharing copyData's instance.
            // LoadDefaults is not called here.
            ROMfile = copyData.ROMfile;
            fixScroll = copyData.fixScroll;
            patchQuickmet = copyData.patchQuickmet;
            saveNames = copyData.saveNames;
            levelBufferAmount = copyData.levelBufferAmount;

            roomspace.AddInterval(copyData.roomspace);
            enemyspace.AddInterval(copyData.enemyspace);
            enemytypespace.AddInterval(copyData.enemytypespace);
            fx_doorsspace.AddInterval(copyData.fx_doorsspace);
            roomnamespace.AddInterval(copyData.roomnamespace);
            leveldataspace.AddInterval(copyData.leveldataspace);
            mapdataspace.AddInterval(copyData.mapdataspace);
            demomoviespace.AddInterval(copyData.demomoviespace);
            asmusedspace.AddInterval(copyData.asmusedspace);
        }

        public void LoadDefaults()
        {
            ROMfile = "";
            fixScroll = false;
            // These two defaults are true, unlike the false field initializers, so any config
            // built through the path constructor starts with both turned on.
            patchQuickmet = true;
            saveNames = true;
            levelBufferAmount = 200;
            // start from empty ranges, or a reset would keep the ranges set before
            roomspace = new Interval<Address>();
            enemyspace = new Interval<Address>();
            enemytypespace = new Interval<Address>();
            fx_doorsspace = new Interval<Address>();
            roomnamespace = new Interval<Address>();
            leveldataspace = new Interval<Address>();
            mapdataspace = new Interval<Address>();
            demomoviespace = new Interval<Address>();
            asmusedspace = new Interval<Address>();
            // Each pair is a start and an end given as a 16-bit address plus bank, through the
            // (ushort, byte) constructor; 0x8000 with 0x8F gives 0x8F8000.
            roomspace.AddInterval(new Address(0x8000, 0x8F), new Address(0x9193, 0x8F));
            roomspace.AddInterval(new Address(0x91F8, 0x8F), new Address(0xB769, 0x8F));
            roomspace.AddInterval(new Address(0xB971, 0x8F), new Address(0xBA36, 0x8F));
            roomspace.AddInterval(new Address(0xBD07, 0x8F), new Address(0xBE3E, 0x8F));
            roomspace.AddInterval(new Address(0xBF9E, 0x8F), new Address(0xC115, 0x8F));
            roomspace.AddInterval(new Address(0xC215, 0x8F), new Address(0xC8C6, 0x8F));
            roomspace.AddInterval(new Address(0xC98E, 0x8F), new Address(0xE0FC, 0x8F));
            roomspace.AddInterval(new Address(0xE1D8, 0x8F), new Address(0xE247, 0x8F));
            roomspace.AddInterval(new Address(0xE301, 0x8F), new Address(0xE3E7, 0x8F));
            roomspace.AddInterval(new Address(0xE4C0, 0x8F), new Address(0xE51E, 0x8F));
            roomspace.AddInterval(new Address(0xE6A2, 0x8F), new Address(0xE7E0, 0x8F));
            roomspace.AddInterval(new Address(0xE99A, 0x8F), new Address(0xFFFF, 0x8F));
            enemyspace.AddInterval(new Address(0x8000, 0xA1), new Address(0xFFFF, 0xA1));
            enemytypespace.AddInterval(new Address(0x8000, 0xB4), new Address(0x92C5, 0xB4));
            enemytypespace.AddInterval(new Address(0xF4B8, 0xB4), new Address(0xFFFF, 0xB4));
            fx_doorsspace.AddInterval(new Address(0x8000, 0x83), new Address(0xABEF, 0x83));
            fx_doorsspace.AddInterval(new Address(0xAD66, 0x83), new Address(0xFFFD, 0x83));
            roomnamespace.AddInterval(new Address(0xD500, 0xDF), new Address(0xFFFF, 0xDF));
            // Level data ranges use full 24-bit addresses and may span banks, such as 0xBAF911 to
            // 0xC18DA9. Address orders by file offset, so such a range is one unbroken run of file
            // bytes.
            leveldataspace.AddInterval(new Address(0xB98000), new Address(0xB9A633));
            leveldataspace.AddInterval(new Address(0xBAC629), new Address(0xBAF910));
            leveldataspace.AddInterval(new Address(0xBAF911), new Address(0xC18DA9));
            leveldataspace.AddInterval(new Address(0xC1B6F6), new Address(0xDED1BF));
            leveldataspace.AddInterval(new Address(0xDF8000), new Address(0xDFD4DE));
            leveldataspace.AddInterval(new Address(0xE08000), new Address(0xFFFFFF));
            mapdataspace.AddInterval(new Address(0x876C, 0x82), new Address(0x8919, 0x82));
            mapdataspace.AddInterval(new Address(0xC75D, 0x82), new Address(0xC7CA, 0x82));
            mapdataspace.AddInterval(new Address(0xC83B, 0x82), new Address(0xCAA0, 0x82));
            mapdataspace.AddInterval(new Address(0xF70F, 0x82), new Address(0xFFFF, 0x82));
            demomoviespace.AddInterval(new Address(0x8885, 0x91), new Address(0x89FC, 0x91));
            demomoviespace.AddInterval(new Address(0x8ACE, 0x91), new Address(0x9EE1, 0x91));
            levelBufferAmount = 200;
        }

        public ProjectConfig(string projectpath)
        {
            // Defaults come first, so any setting or section missing from the file keeps its
            // default value.
            LoadDefaults();
            if (projectpath == "")
            {
                // With an empty path, nothing is read or written and the defaults stay.
                Logger.error("Project Directory not set.");
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the XmlDocument does not fetch external resources such as DTDs or
            // entities named in the file while loading it.
            xmlDoc.XmlResolver = null;
            string configfile = Path.Combine(projectpath, "config.xml");
            try
            {
                xmlDoc.Load(configfile);
            }
            catch (Exception ex)
            {
                Logger.error("Project Config file could not be loaded. Generating file.");
                if (File.Exists(configfile))
                {
                    // a file that is there but does not parse is kept for the user to mend, not lost to the generated one
                    File.Copy(configfile, configfile + ".bak", true);
                    Logger.error("The file is kept as " + configfile + ".bak: " + ex.Message);
                }
                // The defaults now in place are written out, so the next load finds a readable
                // file. The return leaves this object on the defaults.
                SaveConfig(projectpath);
                return;
            }

            // Elements are matched by name and unknown names are skipped. The root element's own
            // name is not checked. If a name appears twice, the later element wins, because each
            // range case starts from a new Interval.
            foreach (XmlNode xmlNode in xmlDoc.DocumentElement.ChildNodes)
            {
                switch (xmlNode.Name)
                {
                    case "ROMfile":
                        if (!xmlNode.InnerText.Equals(""))
                        {
                            // The stored text is taken as relative to the project folder, and an
                            // absolute path there stays absolute through Path.Combine.
                            ROMfile = Path.GetFullPath(Path.Combine(projectpath, xmlNode.InnerText));
                        }
                        else
                        {
                            ROMfile = "";
                        }
                        break;
                    case "FixScroll":
                        // Matching is case-insensitive against "true"; any other text, including
                        // "1" or "yes", gives false.
                        fixScroll = xmlNode.InnerText.ToLower().Equals("true");
                        break;
                    case "SaveNames":
                        saveNames = xmlNode.InnerText.ToLower().Equals("true");
                        break;
                    case "PatchQuickmet":
                        patchQuickmet = xmlNode.InnerText.ToLower().Equals("true");
                        break;
                    case "LevelBufferAmount":
                        // Text that is not a base-10 number, or is outside 0 to 65535, makes
                        // Convert throw, and the exception is not caught here, unlike LogLevel
                        // below.
                        levelBufferAmount = Convert.ToUInt16(xmlNode.InnerText, 10);
                        break;
                    case "LogLevel":
                        try
                        {
                            // Names are matched ignoring case. On failure, the warning is logged
                            // and the level set before stays in force.
                            Logger.Level = (Logger.LogLevel)System.Enum.Parse(typeof(Logger.LogLevel), xmlNode.InnerText, true);
                        }
                        catch
                        {
                            Logger.warn("Invalid logging level '{0}'.", xmlNode.InnerText);
                        }
                        break;
                    case "RoomDataSpaceBank8F":
                        // A new Interval replaces the defaults entirely, so a section present with
                        // no child elements leaves this kind of data with no ranges at all.
                        roomspace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            // Attributes are 16-bit hex and the bank comes from the section name:
                            // start="91F8" becomes 0x8F91F8.
                            Address start = new Address(Convert.ToUInt16(space.GetAttribute("start"), 16), 0x8F);
                            Address end = new Address(Convert.ToUInt16(space.GetAttribute("end"), 16), 0x8F);
                            roomspace.AddInterval(start, end);
                        }
                        break;
                    case "EnemyDataSpaceBankA1":
                        enemyspace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt16(space.GetAttribute("start"), 16), 0xA1);
                            Address end = new Address(Convert.ToUInt16(space.GetAttribute("end"), 16), 0xA1);
                            enemyspace.AddInterval(start, end);
                        }
                        break;
                    case "EnemyTypeSpaceBankB4":
                        enemytypespace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt16(space.GetAttribute("start"), 16), 0xB4);
                            Address end = new Address(Convert.ToUInt16(space.GetAttribute("end"), 16), 0xB4);
                            enemytypespace.AddInterval(start, end);
                        }
                        break;
                    case "FXandDoorSpaceBank83":
                        fx_doorsspace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt16(space.GetAttribute("start"), 16), 0x83);
                            Address end = new Address(Convert.ToUInt16(space.GetAttribute("end"), 16), 0x83);
                            fx_doorsspace.AddInterval(start, end);
                        }
                        break;
                    case "RoomNameSpaceBankAny":
                        roomnamespace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            // Sections marked BankAny read full 24-bit hex, such as "DF8000", with
                            // the bank in the top byte.
                            Address start = new Address(Convert.ToUInt32(space.GetAttribute("start"), 16));
                            Address end = new Address(Convert.ToUInt32(space.GetAttribute("end"), 16));
                            roomnamespace.AddInterval(start, end);
                        }
                        break;
                    case "LevelDataSpaceBankAny":
                        leveldataspace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt32(space.GetAttribute("start"), 16));
                            Address end = new Address(Convert.ToUInt32(space.GetAttribute("end"), 16));
                            leveldataspace.AddInterval(start, end);
                        }
                        break;
                    case "MapDataSpaceBank82":
                    // Both names fill the same ranges. SaveConfig writes only
                    // MapandDemoSpaceBank82, so a file using the other name is rewritten under
                    // that name on the next save.
                    case "MapandDemoSpaceBank82":
                        mapdataspace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt16(space.GetAttribute("start"), 16), 0x82);
                            Address end = new Address(Convert.ToUInt16(space.GetAttribute("end"), 16), 0x82);
                            mapdataspace.AddInterval(start, end);
                        }
                        break;
                    case "DemoMovieDataBank91":
                        demomoviespace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt16(space.GetAttribute("start"), 16), 0x91);
                            Address end = new Address(Convert.ToUInt16(space.GetAttribute("end"), 16), 0x91);
                            demomoviespace.AddInterval(start, end);
                        }
                        break;
                    case "ASMUsedSpaceBankAny":
                        asmusedspace = new Interval<Address>();
                        foreach (XmlElement space in xmlNode.SelectNodes("*"))
                        {
                            Address start = new Address(Convert.ToUInt32(space.GetAttribute("start"), 16));
                            Address end = new Address(Convert.ToUInt32(space.GetAttribute("end"), 16));
                            asmusedspace.AddInterval(start, end);
                        }
                        break;
                }
            }
        }
        public void SaveConfig(string projectpath)
        {
            // Unlike the path constructor, this also checks for null before giving up with an
            // error.
            if (projectpath == null || projectpath == "")
            {
                Logger.error("Project Directory not set.");
                return;
            }
            // Saving ...
            XmlDocument configDoc = new XmlDocument();
            //create a new xml node and append it
            XmlElement configNode = configDoc.CreateElement("Config");
            // The root is named Config; the loader reads the children of whatever the root is.
            configDoc.AppendChild(configNode);

            //configuration 1 --ROMFile
            XmlElement childNode = configDoc.CreateElement("ROMfile");
            // The reverse of the loader's Path.Combine, so the project folder can move together
            // with its ROM.
            childNode.InnerText = SMARTConfig.GetRelativePath(projectpath, ROMfile);
            configNode.AppendChild(childNode);

            //configuration 2 --fix scrolling
            childNode = configDoc.CreateElement("FixScroll");
            childNode.InnerText = fixScroll ? "true" : "false";
            configNode.AppendChild(childNode);

            //configuration 3 -- patch quickmet save system bug
            childNode = configDoc.CreateElement("PatchQuickmet");
            childNode.InnerText = patchQuickmet ? "true" : "false";
            configNode.AppendChild(childNode);

            //configuration 4 --save room and level data names
            childNode = configDoc.CreateElement("SaveNames");
            childNode.InnerText = saveNames ? "true" : "false";
            configNode.AppendChild(childNode);

            //configuration 5 --LevelBufferAmount
            childNode = configDoc.CreateElement("LevelBufferAmount");
            childNode.InnerText = String.Format("{0}", levelBufferAmount);
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("LogLevel");
            // The value comes from the static Logger.Level, so it records the level in use now,
            // even if it was not loaded from this file.
            childNode.InnerText = Logger.Level.ToString();
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("RoomDataSpaceBank8F");
            // The delegate captures the variable childNode, not its value, so it adds to whatever
            // childNode holds when it runs. Fold must call it before childNode is assigned the
            // next section element.
            roomspace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                // Only the 16-bit part is written, as four uppercase hex digits; the loader adds
                // the bank back from the section name. GetShortAddressSNES validates, so an
                // invalid address in the range throws here.
                space.SetAttribute("start", String.Format("{0:X4}", start.GetShortAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X4}", end.GetShortAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("EnemyDataSpaceBankA1");
            enemyspace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X4}", start.GetShortAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X4}", end.GetShortAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("EnemyTypeSpaceBankB4");
            enemytypespace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X4}", start.GetShortAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X4}", end.GetShortAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("FXandDoorSpaceBank83");
            fx_doorsspace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X4}", start.GetShortAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X4}", end.GetShortAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("RoomNameSpaceBankAny");
            roomnamespace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                // Six hex digits keep the bank, matching the Convert.ToUInt32 reading of the
                // BankAny sections.
                space.SetAttribute("start", String.Format("{0:X6}", start.GetLongAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X6}", end.GetLongAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("LevelDataSpaceBankAny");
            leveldataspace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X6}", start.GetLongAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X6}", end.GetLongAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("MapandDemoSpaceBank82");
            mapdataspace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X4}", start.GetShortAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X4}", end.GetShortAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("DemoMovieDataBank91");
            demomoviespace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X4}", start.GetShortAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X4}", end.GetShortAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            childNode = configDoc.CreateElement("ASMUsedSpaceBankAny");
            asmusedspace.Fold(delegate(Address start, Address end)
            {
                XmlElement space = configDoc.CreateElement("Space");
                space.SetAttribute("start", String.Format("{0:X6}", start.GetLongAddressSNES()));
                space.SetAttribute("end", String.Format("{0:X6}", end.GetLongAddressSNES()));
                childNode.AppendChild(space);
            });
            configNode.AppendChild(childNode);

            //save the document, in a project folder made new if it is not there
            Directory.CreateDirectory(projectpath);
            // Any config.xml already in the folder is overwritten.
            configDoc.Save(Path.Combine(projectpath, "config.xml"));
        }
    }
}
