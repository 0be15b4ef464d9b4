/*
 * Builds the form, then wraps every file in the project's Assembly/ASM folder as an ASMfile paired
 * with xkas.exe and collects them in ASM.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Forms
{
    public partial class ASMForm : Form
    {
        List<ASMfile> ASM = new List<ASMfile>();
        public ASMForm()
        {
            InitializeComponent();
            var loc = new DirectoryInfo(MainForm.config.Projectdir + "/Assembly/ASM");
            foreach (var file in loc.GetFiles())
            {
                ASM.Add(new ASMfile("xkas.exe", file));
            }
        }
    }
}
