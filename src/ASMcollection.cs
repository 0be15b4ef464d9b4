/*
 * Assembles every .asm file in a folder and parses every .ips patch there, to learn which ROM
 * bytes each one writes; it then reports overlaps and can copy assembled bytes into a ROM.
 * ASMcollection builds one ASMfile per assembly, and each ASMfile starts its own thread when it is
 * constructed. The assemblies therefore run side by side while the collection waits for them in
 * list order. An ASMfile runs the external assembler on a 4 MiB image filled with 0x00 and on one
 * filled with 0xFF, and marks every byte that differs from its fill. IPSfile finds its byte ranges
 * by walking the patch records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using static SuperMetroidAutoRepointTool.Forms.Logger.Logger;

namespace SuperMetroidAutoRepointTool
{
    public class ASMcollection
    {
        public List<ASMfile> ASM = new List<ASMfile>();
        public List<IPSfile> IPS = new List<IPSfile>();

        /// <summary>
        /// Blocks until every assembly has finished. If the folder can't be opened, it logs an
        /// error and returns with both lists empty. The extension test ignores case, so .ASM
        /// counts, and files with any other extension are skipped. An exception from parsing an IPS
        /// file is not caught here.
        /// </summary>
        public ASMcollection(string strAssembler, string strASMdir, bool suppressOut = false)
        {
            Stopwatch timer = new Stopwatch();
            timer.Start();
            DirectoryInfo ASMdir;
            FileInfo[] files;
            try
            {
                ASMdir = new DirectoryInfo(strASMdir);
                files = ASMdir.GetFiles();
            }
            catch (Exception ex)
            {
                error("Could not load ASM folder.", ex);
                return;
            }
            foreach (FileInfo file in files)
            {
                if (file.Extension.Equals(".asm", StringComparison.InvariantCultureIgnoreCase))
                {
                    ASM.Add(new ASMfile(strAssembler, file));
                }
                else if (file.Extension.Equals(".ips", StringComparison.InvariantCultureIgnoreCase))
                {
                    IPS.Add(new IPSfile(file));
                }
            }
            // Waiting goes in list order. The first assembly that recorded a failure throws, with
            // the assembler error as the inner exception, and the remaining output is never
            // logged.
            foreach (ASMfile asm in ASM)
            {
                while (!asm.IsReady()) ;
                if (asm.failure != null)
                {
                    throw new InvalidOperationException(asm.name + " could not be assembled: " + asm.failure.Message, asm.failure);
                }
                if (!suppressOut)
                {
                    foreach (string output in asm.output)
                    {
                        info(output);
                    }
                }
            }
            if (!suppressOut)
            {
                info("Time Ellapsed: " + timer.ElapsedMilliseconds);
            }
        }
        /// <summary>
        /// Adds the interval of every assembly and every patch into one new Interval, which then
        /// covers every byte that any of them writes.
        /// </summary>
        public Interval<Address> GetROMUsed()
        {
            Interval<Address> used = new Interval<Address>();
            foreach (ASMfile asm in ASM)
            {
                used.AddInterval(asm.interval);
            }
            foreach (IPSfile ips in IPS)
            {
                used.AddInterval(ips.interval);
            }
            return used;
        }
        /// <summary>
        /// Compares each pair once: an assembly against the assemblies before it, and a patch
        /// against earlier patches and against every assembly. With assemblies A, B and C, the
        /// checks are B–A, C–A and C–B. Each overlap logs the two names followed by the shared
        /// interval. The info line is logged only when no overlap is found.
        /// </summary>
        public void FindCollisions()
        {
            bool found = false;
            List<ASMfile> visited = new List<ASMfile>();
            foreach (ASMfile asm1 in ASM)
            {
                // An object listed twice is skipped, so a file is never compared with itself.
                if (visited.Contains(asm1)) continue;
                foreach (ASMfile asm2 in visited)
                {
                    if (asm1.interval.IsIntersect(asm2.interval))
                    {
                        warn("Conflict between " + asm1.name + " and " + asm2.name + " at:");
                        warn(asm1.interval.GetIntersect(asm2.interval).ToString());
                        found = true;
                    }
                }
                visited.Add(asm1);
            }
            List<IPSfile> visitedIPS = new List<IPSfile>();
            foreach (IPSfile ips in IPS)
            {
                if (visitedIPS.Contains(ips)) continue;
                foreach (IPSfile ips2 in visitedIPS)
                {
                    if (ips.interval.IsIntersect(ips2.interval))
                    {
                        warn("Conflict between " + ips.name + " and " + ips2.name + " at:");
                        warn(ips.interval.GetIntersect(ips2.interval).ToString());
                        found = true;
                    }
                }

                // Patch-versus-assembly pairs are checked only here, from the patch side, so each
                // such pair is reported once.
                foreach (ASMfile asm1 in ASM)
                {
                    if (ips.interval.IsIntersect(asm1.interval))
                    {
                        warn("Conflict between " + ips.name + " and " + asm1.name + " at:");
                        warn(ips.interval.GetIntersect(asm1.interval).ToString());
                        found = true;
                    }
                }
                visitedIPS.Add(ips);
            }
            if (!found)
            {
                info("No collisions found.");
            }
        }
    }

    public class IPSfile
    {
        public string name;
        public Interval<Address> interval = new Interval<Address>();

        public IPSfile(FileInfo ipsfile)
        {
            name = ipsfile.Name;
            byte[] ipsdata = File.ReadAllBytes(ipsfile.FullName);

            // The first five bytes must be the ASCII header PATCH; anything else throws
            // InvalidDataException.
            if (Encoding.ASCII.GetString(ipsdata, 0, 5) != "PATCH") throw new InvalidDataException("Not a valid IPS file.");
            int pos = 5;
            while (true)
            {
                // Each record starts with a 3-byte big-endian offset: bytes 01 80 00 give
                // 0x018000.
                uint address = ((uint)ipsdata[pos] << 16) + ((uint)ipsdata[pos + 1] << 8) + ((uint)ipsdata[pos + 2]);
                pos += 3;
                // This value is the IPS end-of-file marker and ends the record list. A file that
                // ends before it throws IndexOutOfRangeException from the array reads.
                if (address == 0x454F46) break;

                Address thisAdress = new Address(address, true);
                ushort length = (ushort)((ipsdata[pos] << 8) + ipsdata[pos + 1]);
                pos += 2;
                // A zero size marks a run-length record: a 2-byte count and one fill byte follow,
                // and the count, not the zero, is the length recorded.
                if (length == 0)
                {
                    ushort rlength = (ushort)((ipsdata[pos] << 8) + ipsdata[pos + 1]);
                    byte fillValue = ipsdata[pos + 2];
                    pos += 3;
                    this.interval.AddInterval(thisAdress, rlength);
                }
                else
                {
                    // The data bytes of a normal record are skipped, not kept. A size of 00 10
                    // adds 16 bytes at the record offset and moves pos 16 bytes on.
                    pos += length;
                    this.interval.AddInterval(thisAdress, length);
                }
            }
        }
    }

    public class ASMfile
    {
        /// <summary>
        /// Shared 4 MiB images, one all 0x00 and one all 0xFF, that every instance writes out as
        /// its blank test ROMs. They are built once by the static constructor and only read
        /// afterwards.
        /// </summary>
        private static byte[] zerobin;
        private static byte[] onebin;
        static ASMfile()
        {
            zerobin = new byte[0x40_0000];
            onebin = new byte[0x40_0000];
            for (int i = 0; i < 0x40_0000; i++)
            {
                zerobin[i] = 0x00;
                onebin[i] = 0xFF;
            }
        }

        public string name;
        public Interval<Address> interval = new Interval<Address>();
        public List<string> output = new List<string>();
        /// <summary>
        /// Set under readyLock before ready, so a caller that sees IsReady true also sees the
        /// failure.
        /// </summary>
        public Exception failure;
        /// <summary>
        /// After GetAssembly, this holds the assembled 0xFF-filled image, the last one read.
        /// SaveToRom copies its bytes from here.
        /// </summary>
        private byte[] bin = new byte[0x40_0000];
        private bool ready = false;
        private object readyLock = new object();

        /// <summary>
        /// Returns at once. Callers must wait for IsReady before reading interval, output or
        /// failure.
        /// </summary>
        public ASMfile(string assembler, FileInfo asmfile)
        {
            name = asmfile.Name;
            Thread testThread = new Thread(() =>
            {
                try
                {
                    GetAssembly(assembler,asmfile);
                }
                catch (Exception ex)
                {
                    // a file that could not be assembled is ready too, with what kept it, or its waiters would spin forever
                    lock (readyLock)
                    {
                        failure = ex;
                        ready = true;
                    }
                }
            });
            testThread.Start();
        }

        /// <summary>
        /// The temporary images go in the application directory, named after the assembly with
        /// .testrom.0 and .testrom.1 added. The assembler runs with its own directory as the
        /// working directory.
        /// </summary>
        private void GetAssembly(string assembler, FileInfo asmfile)
        {
            string outputfile = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, asmfile.Name + ".testrom"));
            using (FileStream stream = new FileStream(outputfile + ".0", FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
            {
                stream.Write(zerobin, 0, 0x40_0000);
            }
            using (FileStream stream = new FileStream(outputfile + ".1", FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
            {
                stream.Write(onebin, 0, 0x40_0000);
            }
            FileInfo asminfo = new FileInfo(assembler);
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = assembler,
                Arguments = "\"" + asmfile.FullName + "\" \"" + outputfile + ".0" + "\"",
                RedirectStandardOutput = false,
                RedirectStandardError = false,
                WorkingDirectory = asminfo.Directory.FullName
            };
            // Start the process with the info we specified.
            // Call WaitForExit and then the using statement will close.
            using (Process asmProc = Process.Start(startInfo))
            {
                // Start the process with the info we specified.
                // Call WaitForExit and then the using statement will close.
                startInfo.Arguments = "\"" + asmfile.FullName + "\" \"" + outputfile + ".1" + "\"";
                // Only the second run, on the 0xFF image, has its output captured: stdout lines
                // and then stderr lines, each indented by two spaces. Changing startInfo here does
                // not affect the first process, which has already started.
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                using (Process testProc = Process.Start(startInfo))
                {
                    // stderr is read beside stdout: an assembler that fills the stderr pipe would wait forever
                    Task<string> stderr = testProc.StandardError.ReadToEndAsync();
                    while (!testProc.StandardOutput.EndOfStream)
                    {
                        output.Add("  " + testProc.StandardOutput.ReadLine());
                    }
                    StringReader errors = new StringReader(stderr.Result);
                    while (errors.Peek() != -1)
                    {
                        output.Add("  " + errors.ReadLine());
                    }
                    testProc.WaitForExit();
                }
                asmProc.WaitForExit();
            }
            // The assembly has now been applied to a test rom filled with 0x00 (.0) and 
            // another filled with 0xFF (.1). The bytes that differ from the fill give the 
            // list of addresses affected by this assembly.
            using (FileStream stream = new FileStream(outputfile + ".0", FileMode.Open, FileAccess.Read, FileShare.None))
            {
                stream.Read(bin, 0, 0x40_0000);
            }
            // A byte counts as written if it differs from its fill in either image. Both checks
            // are needed: a byte assembled to 0x00 matches the zero fill and shows only in the
            // 0xFF image, while one assembled to 0xFF shows only in the zero image.
            for (uint i = 0; i < 0x40_0000; i++)
            {
                if (bin[i] != 0x00)
                {
                    // Each hit becomes a one-byte interval at image offset i. SaveToRom maps the
                    // address back to this offset with GetAddressPC to index bin.
                    interval.AddInterval(new Address(i, true), 1);
                }
            }
            using (FileStream stream = new FileStream(outputfile + ".1", FileMode.Open, FileAccess.Read, FileShare.None))
            {
                stream.Read(bin, 0, 0x40_0000);
            }
            for (uint i = 0; i < 0x40_0000; i++)
            {
                if (bin[i] != 0xFF)
                {
                    interval.AddInterval(new Address(i, true), 1);
                }
            }
            // Errors from deleting the temporary images, whether I/O or permission errors, are
            // swallowed.
            try
            {
                File.Delete(outputfile + ".0");
                File.Delete(outputfile + ".1");
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            // The header line, holding the byte count from interval.GetSize, goes ahead of the
            // assembler's lines.
            output.Insert(0, this.name + ": " + this.interval.GetSize() + " bytes");
            lock (readyLock)
            {
                ready = true;
            }
        }

        /// <summary>
        /// Copies every written range from bin into the ROM. Fold passes inclusive start and end
        /// addresses, so a range from PC 0x1000 to 0x100F writes 16 bytes taken from bin at offset
        /// 0x1000.
        /// </summary>
        public void SaveToRom(ROM rom)
        {
            while (!ready) ;
            interval.Fold((Address start, Address end) => {
                rom.WriteByteArray(start, new ArraySegment<byte>(bin, (int)start.GetAddressPC(), (int)(end.GetAddressPC() - start.GetAddressPC() + 1)).ToArray(), (ushort)(end.GetAddressPC() - start.GetAddressPC() + 1));
            });
        }

        public bool IsReady()
        {
            lock (readyLock)
            {
                return ready;
            }
        }
    }
}
