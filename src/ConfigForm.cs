/*
 * Shows and edits the tool's settings object in a dialog with three tabs: paths, eight free-space
 * range grids, and misc project options. The constructor builds `config` from the previous
 * settings and fills the controls. ReloadProjectConfig then copies the project part into the
 * checkboxes and grids, and enables or disables them depending on whether a project directory is
 * set. Text boxes, checkboxes, the level-buffer spinner and the log-level box write into `config`
 * (or the global Logger) as soon as they change. The grid ranges are parsed and stored only when
 * OK is pressed. The two "Restore Defaults" buttons reset `config` or its project part and close
 * with OK; the Restore button rewrites two text files beside the configured SMILE executable.
 */
using SuperMetroidAutoRepointTool;
using SuperMetroidAutoRepointTool.Forms.Logger;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool
{
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Fixed text that BtnRestoreMDB_Click writes unchanged to Files/Data/mdb.txt next to the
        /// SMILE executable, replacing that file's whole contents.
        /// </summary>
        private static readonly string original_MDB =
        "\'Crateria\'\n791F8\n792B3\n792FD\n793AA\n793D5\n793FE\n79461\n7948C\n794CC\n794FD\n79552\n7957D\n795A8\n795D4\n795FF\n7962A\n7965B\n7968F\n796BA\n7975C\n797B5\n79804\n79879\n798E2\n7990D\n79938\n79969\n79994\n799BD\n799F9\n79A44\n79A90" +
        "\n\'Brinstar\'\n79AD9\n79B5B\n79B9D\n79BC8\n79C07\n79C35\n79C5E\n79C89\n79CB3\n79D19\n79D9C\n79DC7\n79E11\n79E52\n79E9F\n79F11\n79F64\n79FBA\n79FE5\n7A011\n7A051\n7A07B\n7A0A4\n7A0D2\n7A107\n7A130\n7A15B\n7A184\n7A1AD\n7A1D8\n7A201\n7A22A\n7A253\n7A293\n7A2CE\n7A2F7\n7A322\n7A37C\n7A3AE\n7A3DD\n7A408\n7A447\n7A471\n7A4B1\n7A4DA\n7A521\n7A56B\n7A59F\n\'Statue Hallway\'\n7A5ED" +
        "\n\'Brinstar\'\n7A618\n7A641\n\'Statue Room\'\n7A66A\n\'Brinstar\'\n7A6A1\n7A6E2\n7A70B\n7A734" +
        "\n\'Norfair\'\n7A75D\n7A788\n7A7B3\n7A7DE\n7A815\n7A865\n7A890\n7A8B9\n7A8F8\n7A923\n7A98D\n7A9E5\n7AA0E\n7AA41\n7AA82\n7AAB5\n7AADE\n7AB07\n7AB3B\n7AB64\n7AB8F\n7ABD2\n7AC00\n7AC2B\n7AC5A\n7AC83\n7ACB3\n7ACF0\n7AD1B\n7AD5E\n7ADAD\n7ADDE\n7AE07\n7AE32\n7AE74\n7AEB4\n7AEDF\n7AF14\n7AF3F\n7AF72\n7AFA3\n7AFCE\n7AFFB\n7B026\n7B051\n7B07A\n7B0B4\n7B0DD\n7B106\n7B139\n7B167\n7B192\n7B1BB\n7B1E5\n7B236\n7B283\n7B2DA\n7B305\n7B32E\n7B37A\n7B3A5\n7B3E1\n7B40A\n7B457\n7B482\n7B4AD\n7B4E5\n7B510\n7B55A\n7B585\n7B5D5\n7B62B\n7B656\n7B698\n7B6C1\n7B6EE\n7B741" +
        "\n\'Wrecked Ship\'\n7C98E\n7CA08\n7CA52\n7CAAE\n7CAF6\n7CB8B\n7CBD5\n7CC27\n7CC6F\n7CCCB\n7CD13\n7CD5C\n7CDA8\n7CDF1\n7CE40\n7CE8A" +
        "\n\'Maridia\'\n7CED2\n7CEFB\n7CF54\n7CF80\n7CFC9\n7D017\n7D055\n7D08A\n7D0B9\n7D104\n7D13B\n7D16D\n7D1A3\n7D1DD\n7D21C\n7D252\n7D27E\n7D2AA\n7D2D9\n7D30B\n7D340\n7D387\n7D3B6\n7D3DF\n7D408\n7D433\n7D461\n7D48E\n7D4C2\n7D4EF\n7D51E\n7D54D\n7D57A\n7D5A7\n7D5EC\n7D617\n7D646\n7D69A\n7D6D0\n7D6FD\n7D72A\n7D765\n7D78F\n7D7E4\n7D81A\n7D845\n7D86E\n7D898\n7D8C5\n7D913\n7D95E\n7D9AA\n7D9D4\n7D9FE\n7DA2B\n7DA60" +
        "\n\'Tourian\'\n7DAAE\n7DAE1\n7DB31\n7DB7D\n7DBCD\n7DC19\n7DC65\n7DCB1\n7DCFF\n7DD2E\n7DD58\n7DDC4\n7DDF3\n7DE23\n7DE4D\n7DE7A\n7DEA7\n7DEDE\n7DF1B" +
        "\n\'Ceres\'\n7DF45\n7DF8D\n7DFD7\n7E021\n7E06B\n7E0B5" +
        "\n\'Debug\'\n7E82C";

        /// <summary>
        /// Fixed newline-separated text that BtnRestoreMDB_Click writes unchanged to
        /// Files/Data/level_entries.txt, replacing that file's whole contents.
        /// </summary>
        private static readonly string original_level =
        "2142BB\n2156E8\n215BC4\n216977\n216B45\n218E1F\n218FFE\n219BFC\n219DB8\n21ACDB\n21B1BA\n21BB9B\n21BCD2\n21BD6D\n21C145\n21C301\n21C80C\n21C998\n21D9F7\n21DF23\n21E0D0\n21E16E\n21E232\n21E2FC\n21E985\n21EB35\n21EE60\n21F4D3\n22011E\n220232\n2271CE\n228BD5\n229642\n229755\n229B00\n229CAC\n22A15F\n22B54D\n22CBA7\n22CE34\n22D18F\n22D559\n22DED5\n22E63A\n22E86F\n22ECAE\n22EF71\n22F057\n22F43E\n22F4C9\n22F778\n22FD50\n22FE1B\n2301C2\n230318\n230437\n2304EE\n2311E3\n231BF9\n231D70\n231F4B\n23331F\n23358C\n233739\n23391C\n233CC7\n233D83\n234469\n234630\n234DB9\n2352CB\n235620\n23588D\n235EE0\n236355\n2364A4\n2365F5\n236CB9\n2372E1\n2378C1\n2382ED\n2384A3\n2385D6\n238A47\n238CFA\n239D71\n23A036\n23A18D\n23AA70\n23AEB3\n23B28B\n23B3E7\n23B780\n23BB6B\n23BECB\n23CD91\n23CFCD\n23D13C\n23D4FE\n23D66F\n23D895\n23E08C\n23EAA8\n23EC03\n23FF02\n240532\n24065C\n240953\n24143A\n241D5D\n241FE3\n2422CF\n242A89\n242BED\n24315B\n2434F9\n243853\n2439CF\n243B21\n243DE8\n244165\n2444D3\n24559C\n24609D\n246900\n246BFD\n246DCE\n24701F\n24740B\n24758B\n247CC5\n248222\n2484D3\n24899F\n2494BA\n249CE2\n249E7B\n24A88C\n24B1C7\n24B4AB\n24C30D\n24C428\n24C706\n220322\n221D2E\n221EAE\n222720\n2229AC\n225187\n2253EE\n225883\n22614E\n22658C\n2266A5\n22694E\n226A8F\n2270A1\n24DB52\n24E6AE\n24E809\n24F225\n250EFF\n252113\n252F99\n25324F\n254E42\n255474\n255BC8\n256458\n25759C\n2583DB\n25883A\n2589E0\n258BD4\n259792\n25A0D0\n25A878\n25C64F\n25CD9F\n25DCF3\n25DE8F\n25E472\n25E899\n25EC32\n25F580\n25FEC8\n2600B8\n2602A8\n26213B\n26234A\n262C48\n263843\n263D31\n26422F\n2649F1\n2665B1\n266E0C\n267A8D\n267B88\n267D75\n268A37\n26950E\n26991E\n269B28\n26A00D\n26B19D\n26C4FE\n26C8DC\n26CDA0\n26D02D\n26D3E5\n26D5EB\n26D7C4\n26D930\n26DBF8\n26DEDE\n26E20F\n26E518\n26E914\n26EB5B\n26ED7A\n26F534\n26B846\n26BBFE\n26BD78\n26BFC9\n26C330\n26C43F\n2703C3\n2706BD\n2709B6\n270CB3\n270FA6\n2712CB\n2715C2\n2718DC\n271BE9\n271EF6\n272201\n272823\n272B31\n272E3E\n277FFF";

        /// <summary>
        /// The settings being edited. Paths, checkboxes and the level buffer are written into it as
        /// they change, but the eight free-space intervals are replaced only by
        /// BtnAcceptChanges_Click.
        /// </summary>
        public SMARTConfig config;
        public ConfigForm(SMARTConfig prevconfig)
        {
            // Controls must exist before any of the assignments below touch them.
            InitializeComponent();
            // With no previous settings, a fresh SMARTConfig is used; otherwise a new one is built
            // from prevconfig.
            if (prevconfig == null)
            {
                config = new SMARTConfig();
            }
            else
            {
                config = new SMARTConfig(prevconfig);
            }

            txtXMLfolder.Text = config.Projectdir;
            // Setting the Text properties fires the TextChanged handlers, which store the same
            // values back into config; this is harmless because the values do not change.
            txtAssembler.Text = config.Assembler;
            txtSMILEexe.Text = config.SMILEexe;
            // Fills the combo box with every LogLevel enum value, boxed as objects so that
            // SelectedItem can be cast back to Logger.LogLevel in
            // logLevelComboBox_SelectedIndexChanged.
            logLevelComboBox.Items.Clear();
            logLevelComboBox.Items.AddRange(Enum.GetValues(typeof(Logger.LogLevel)).Cast<object>().ToArray());
            // Selecting the current level fires SelectedIndexChanged, which assigns the same level
            // back to Logger.Level.
            logLevelComboBox.SelectedItem = Logger.Level;
            // Passes false so the existing projectConfig is shown as is rather than rebuilt from
            // disk.
            ReloadProjectConfig(false);
        }

        /// <summary>
        /// Pushes config.projectConfig into the project controls; when reload is true, it first
        /// replaces projectConfig with one built from config.Projectdir, dropping any unsaved
        /// project edits.
        /// </summary>
        private void ReloadProjectConfig(bool reload)
        {
            if (reload)
            {
                config.projectConfig = new ProjectConfig(config.Projectdir);
            }
            txtROMfile.Text = config.projectConfig.ROMfile;
            chkFixScroll.Checked = config.projectConfig.fixScroll;
            chkPatchQuickmet.Checked = config.projectConfig.patchQuickmet;
            chkSaveNames.Checked = config.projectConfig.saveNames;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside its
            // Minimum and Maximum, which the designer sets to 0 and 999.
            numLevelBuff.Value = config.projectConfig.levelBufferAmount;

            // Each grid is cleared before refilling so that a reload does not append to the
            // previous rows; each pair Fold passes to the lambda becomes one row of start and end.
            gridRoom.Rows.Clear();
            config.projectConfig.roomspace.Fold((start, end) => gridRoom.Rows.Add(start, end));
            gridDoor.Rows.Clear();
            config.projectConfig.fx_doorsspace.Fold((start, end) => gridDoor.Rows.Add(start, end));
            gridEnemy.Rows.Clear();
            config.projectConfig.enemyspace.Fold((start, end) => gridEnemy.Rows.Add(start, end));
            gridType.Rows.Clear();
            config.projectConfig.enemytypespace.Fold((start, end) => gridType.Rows.Add(start, end));
            gridLevel.Rows.Clear();
            config.projectConfig.leveldataspace.Fold((start, end) => gridLevel.Rows.Add(start, end));
            gridName.Rows.Clear();
            config.projectConfig.roomnamespace.Fold((start, end) => gridName.Rows.Add(start, end));
            gridMap.Rows.Clear();
            config.projectConfig.mapdataspace.Fold((start, end) => gridMap.Rows.Add(start, end));
            gridASM.Rows.Clear();
            config.projectConfig.asmusedspace.Fold((start, end) => gridASM.Rows.Add(start, end));

            // No project directory means there is no project to edit, so every project-level
            // control is greyed out. The two branches must list the same controls.
            if (config.Projectdir == "")
            {
                groupBox1.Enabled = false;
                tabControl1.Enabled = false;
                chkFixScroll.Enabled = false;
                chkSaveNames.Enabled = false;
                chkPatchQuickmet.Enabled = false;
                numLevelBuff.Enabled = false;
                gridRoom.Enabled = false;
                gridDoor.Enabled = false;
                gridEnemy.Enabled = false;
                gridType.Enabled = false;
                gridLevel.Enabled = false;
                gridName.Enabled = false;
                gridMap.Enabled = false;
                gridASM.Enabled = false;
            }
            else
            {
                groupBox1.Enabled = true;
                tabControl1.Enabled = true;
                chkFixScroll.Enabled = true;
                chkSaveNames.Enabled = true;
                chkPatchQuickmet.Enabled = true;
                numLevelBuff.Enabled = true;
                gridRoom.Enabled = true;
                gridDoor.Enabled = true;
                gridEnemy.Enabled = true;
                gridType.Enabled = true;
                gridLevel.Enabled = true;
                gridName.Enabled = true;
                gridMap.Enabled = true;
                gridASM.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the ROM picker at the current ROM path when it parses as a path, then stores the
        /// chosen file in both the text box and projectConfig.ROMfile.
        /// </summary>
        private void BtnROMfile_Click(object sender, EventArgs e)
        {
            // Path methods throw ArgumentException for text that is not a legal path; the dialog
            // then starts in the working directory instead.
            try
            {
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(txtROMfile.Text);
                openFileDialog1.FileName         = Path.GetFileName(txtROMfile.Text);
            }
            catch (System.ArgumentException)
            {
                openFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            }
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txtROMfile.Text = openFileDialog1.FileName;
                // Moving the caret to the end and scrolling keeps the file name, not the start of
                // a long path, visible in the narrow box.
                txtROMfile.SelectionStart = txtROMfile.TextLength;
                txtROMfile.ScrollToCaret();
                config.projectConfig.ROMfile = txtROMfile.Text;
            }
        }

        /// <summary>
        /// Choosing a folder makes it the project directory and reloads the project config from it,
        /// so every grid and project option is refreshed from the new location.
        /// </summary>
        private void BtnXMLfolder_Click(object sender, EventArgs e)
        {
            try
            {
                // GetFullPath rejects an empty or malformed path with ArgumentException, so a
                // missing project falls back to the working directory.
                folderBrowserDialog1.SelectedPath = Path.GetFullPath(txtXMLfolder.Text);
            }
            catch (System.ArgumentException)
            {
                folderBrowserDialog1.SelectedPath = Directory.GetCurrentDirectory();
            }
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtXMLfolder.Text = folderBrowserDialog1.SelectedPath;
                txtXMLfolder.SelectionStart = txtXMLfolder.TextLength;
                txtXMLfolder.ScrollToCaret();
                config.Projectdir = txtXMLfolder.Text;
                ReloadProjectConfig(true);
            }
        }
        /// <summary>
        /// Shares openFileDialog2 with BtnSMILEexe_Click, so its InitialDirectory and FileName are
        /// reset from this box on every use.
        /// </summary>
        private void btnAssembler_Click(object sender, EventArgs e)
        {
            try
            {
                openFileDialog2.InitialDirectory = Path.GetDirectoryName(txtAssembler.Text);
                openFileDialog2.FileName = Path.GetFileName(txtAssembler.Text);
            }
            catch (System.ArgumentException)
            {
                openFileDialog2.InitialDirectory = Directory.GetCurrentDirectory();
            }
            if (openFileDialog2.ShowDialog() == DialogResult.OK)
            {
                txtAssembler.Text = openFileDialog2.FileName;
                txtAssembler.SelectionStart = txtAssembler.TextLength;
                txtAssembler.ScrollToCaret();
                config.Assembler = txtAssembler.Text;
            }
        }

        /// <summary>
        /// Same flow as btnAssembler_Click, using the SMILE path box and config.SMILEexe.
        /// </summary>
        private void BtnSMILEexe_Click(object sender, EventArgs e)
        {
            try
            {
                openFileDialog2.InitialDirectory = Path.GetDirectoryName(txtSMILEexe.Text);
                openFileDialog2.FileName = Path.GetFileName(txtSMILEexe.Text);
            }
            catch (System.ArgumentException)
            {
                openFileDialog2.InitialDirectory = Directory.GetCurrentDirectory();
            }
            if (openFileDialog2.ShowDialog() == DialogResult.OK)
            {
                txtSMILEexe.Text = openFileDialog2.FileName;
                txtSMILEexe.SelectionStart = txtSMILEexe.TextLength;
                txtSMILEexe.ScrollToCaret();
                config.SMILEexe = txtSMILEexe.Text;
            }
        }

        /// <summary>
        /// Validates every grid before changing anything. The first bad row shows an error and
        /// returns, so either all eight intervals are replaced or none are.
        /// </summary>
        private void BtnAcceptChanges_Click(object sender, EventArgs e)
        {
            // The order of this array fixes the fsval index for each grid, and the assignments
            // after the loop depend on it: index 0 is room space and index 7 is ASM space.
            DataGridView[] grids = new DataGridView[8] { gridRoom, gridDoor, gridEnemy, gridType, gridLevel, gridName, gridMap, gridASM };
            List<Address[]>[] fsval = new List<Address[]>[8];
            for(int z = 0; z<8; z++)
            {
                fsval[z] = new List<Address[]>();
                foreach (DataGridViewRow row in grids[z].Rows)
                {
                    // Rows with both cells empty are skipped; this includes the blank new-row line
                    // that the grid shows at the bottom. A row with only one cell filled is
                    // rejected.
                    if (row.Cells[0].Value != null || row.Cells[1].Value != null)
                    {
                        if (row.Cells[0].Value == null || row.Cells[1].Value == null)
                        {
                            new MessageBoxInstance("Can't save changes: Invalid free space ranges found.", "Error", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
                            return;
                        }
                        else
                        {
                            Address[] addrs = new Address[2];
                            string num;
                            for (int i = 0; i < 2; i++)
                            {
                                num = row.Cells[i].Value.ToString();
                                // UInt32.Parse with HexNumber does not accept a 0x prefix, so it
                                // is removed first; for example, "0x2F8000" becomes "2F8000" and
                                // parses to 0x2F8000.
                                if (num.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                                {
                                    num = num.Substring(2);
                                }
                                try
                                {
                                    // Non-hex text throws FormatException, and more than eight hex
                                    // digits throws OverflowException; the catch below handles
                                    // both. Values that parse but fail Address.Valid are rejected
                                    // too.
                                    addrs[i] = new Address(UInt32.Parse(num, NumberStyles.HexNumber));
                                    if (!addrs[i].Valid())
                                    {
                                        new MessageBoxInstance("Can't save changes: Invalid free space ranges found.", "Error", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
                                        return;
                                    }
                                }
                                catch (Exception)
                                {
                                    new MessageBoxInstance("Can't save changes: Invalid free space ranges found.", "Error", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
                                    return;
                                }
                            }
                            // Each accepted row is stored as a two-element array of start and end,
                            // in grid order.
                            fsval[z].Add(addrs);
                        }
                    }
                }
            }
            config.projectConfig.roomspace        = new Interval<Address>(fsval[0]);
            config.projectConfig.fx_doorsspace    = new Interval<Address>(fsval[1]);
            config.projectConfig.enemyspace       = new Interval<Address>(fsval[2]);
            config.projectConfig.enemytypespace   = new Interval<Address>(fsval[3]);
            config.projectConfig.leveldataspace   = new Interval<Address>(fsval[4]);
            config.projectConfig.roomnamespace    = new Interval<Address>(fsval[5]);
            config.projectConfig.mapdataspace     = new Interval<Address>(fsval[6]);
            config.projectConfig.asmusedspace     = new Interval<Address>(fsval[7]);
            // Setting DialogResult to OK before Close lets the caller of ShowDialog tell this
            // apart from Cancel, whose button carries DialogResult.Cancel from the designer.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Fires on every edit, including text set by code, so the ROM path in projectConfig always
        /// matches the box.
        /// </summary>
        private void TxtROMfile_TextChanged(object sender, EventArgs e)
        {
            config.projectConfig.ROMfile = txtROMfile.Text;
        }

        private void txtAssembler_TextChanged(object sender, EventArgs e)
        {
            config.Assembler = txtAssembler.Text;
        }

        private void TxtSMILEexe_TextChanged(object sender, EventArgs e)
        {
            config.SMILEexe = txtSMILEexe.Text;
        }

        private void ChkFixScroll_CheckedChanged(object sender, EventArgs e)
        {
            config.projectConfig.fixScroll = chkFixScroll.Checked;
        }

        private void chkPatchQuickmet_CheckedChanged(object sender, EventArgs e)
        {
            config.projectConfig.patchQuickmet = chkPatchQuickmet.Checked;
        }

        private void ChkSaveNames_CheckedChanged(object sender, EventArgs e)
        {
            config.projectConfig.saveNames = chkSaveNames.Checked;
        }

        /// <summary>
        /// The designer limits the spinner to whole numbers from 0 to 999, so the decimal always
        /// fits the UInt16 cast.
        /// </summary>
        private void NumLevelBuff_ValueChanged(object sender, EventArgs e)
        {
            config.projectConfig.levelBufferAmount = (UInt16)numLevelBuff.Value;
        }

        /// <summary>
        /// Overwrites mdb.txt first and level_entries.txt second under Files/Data in the SMILE
        /// executable's folder. If the second write fails, the first file has already been
        /// replaced.
        /// </summary>
        private void BtnRestoreMDB_Click(object sender, EventArgs e)
        {
            // An empty SMILE path gives no folder to write into, so the user is told and nothing
            // is written.
            if (config.SMILEexe != "")
            {
                try
                {
                    // The false argument opens the file for overwrite, not append, so the file
                    // ends up holding only the fixed text.
                    StreamWriter stream = new StreamWriter(Path.Combine(Path.GetDirectoryName(config.SMILEexe), "Files/Data/mdb.txt"), false);
                    stream.Write(original_MDB);
                    stream.Close();
                }
                catch (Exception)
                {
                    new MessageBoxInstance("Could not save to SMILE's MDB file.", "Error", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
                    return;
                }
                try
                {
                    StreamWriter stream = new StreamWriter(Path.Combine(Path.GetDirectoryName(config.SMILEexe), "Files/Data/level_entries.txt"), false);
                    stream.Write(original_level);
                    stream.Close();
                }
                catch (Exception)
                {
                    new MessageBoxInstance("Could not save to SMILE's level_entries file.", "Error", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
                    return;
                }
            }
            else
            {
                new MessageBoxInstance("SMILE's MDB file was not selected.", "Error", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
                return;
            }
            // Reached only when both writes succeeded; every failure path returns before this
            // line.
            new MessageBoxInstance("SMILE's MDB files were restored to their original contents.", "Success", false) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();

        }

        /// <summary>
        /// Shared RowValidating handler for all eight grids. It shows a row error marker but never
        /// sets e.Cancel, so the user can still leave a bad row; the blocking check happens in
        /// BtnAcceptChanges_Click.
        /// </summary>
        private void DataGridView1_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView view = (DataGridView)sender;
            // A fully empty row is allowed and has any earlier error cleared.
            if (view.Rows[e.RowIndex].Cells[0].Value == null &&
                view.Rows[e.RowIndex].Cells[1].Value == null)
            {
                view.Rows[e.RowIndex].ErrorText = "";
                return;
            }

            if (view.Rows[e.RowIndex].Cells[0].Value == null ||
                view.Rows[e.RowIndex].Cells[1].Value == null)
            {
                view.Rows[e.RowIndex].ErrorText = "Invalid Address";
                return;
            }

            String num;
            // Uses the same prefix stripping, hex parsing and Valid test as
            // BtnAcceptChanges_Click, so a row marked clean here also passes there.
            for (int i = 0; i < 2; i++)
            {
                num = view.Rows[e.RowIndex].Cells[i].Value.ToString();
                if (num.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    num = num.Substring(2);
                }
                try
                {
                    if (!new Address(UInt32.Parse(num, NumberStyles.HexNumber)).Valid())
                    {
                        view.Rows[e.RowIndex].ErrorText = "Invalid Address";
                        return;
                    }
                }
                catch (Exception)
                {
                    view.Rows[e.RowIndex].ErrorText = "Invalid Address";
                    return;
                }
            }
            // Clearing the error only after both cells pass removes a marker left from an earlier
            // failed check.
            view.Rows[e.RowIndex].ErrorText = "";
        }

        /// <summary>
        /// After confirmation, resets the whole config to defaults and closes with OK. Unsaved grid
        /// edits are not gathered, since BtnAcceptChanges_Click is skipped.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            MessageBoxInstance msgbx = new MessageBoxInstance("Are you sure you wish to reset the SMART config to defaults?", "Warning", true) { StartPosition = FormStartPosition.CenterParent };
            msgbx.ShowDialog();
            // The confirmation box's DialogResult is read after ShowDialog returns; anything other
            // than OK leaves the config untouched and the form open.
            if (msgbx.DialogResult == DialogResult.OK)
            {
                config.LoadDefaults();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Same as Button1_Click but resets only projectConfig, leaving paths such as the assembler
        /// and SMILE locations as they are.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            MessageBoxInstance msgbx = new MessageBoxInstance("Are you sure you wish to reset the Project config to defaults?", "Warning", true) { StartPosition = FormStartPosition.CenterParent };
            msgbx.ShowDialog();
            if (msgbx.DialogResult == DialogResult.OK)
            {
                config.projectConfig.LoadDefaults();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Applies the level to the static Logger at once rather than on OK, so Cancel does not
        /// undo it.
        /// </summary>
        private void logLevelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after Items.Clear, and
            // casting the null SelectedItem would then throw.
            if(logLevelComboBox.SelectedIndex != -1)
            {
                Logger.Level = (Logger.LogLevel)logLevelComboBox.SelectedItem;
            }
        }
    }
}
