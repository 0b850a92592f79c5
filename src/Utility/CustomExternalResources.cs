/*
 * Reads and patches fixed-layout binary records in installation files, and rewrites key = value
 * lines in text configuration files. Binary access runs from ReadStructFromFile, which reads
 * Marshal.SizeOf bytes, into ByteArrayToStructure, and back out through StructureToByteArray and
 * WriteStructToFile, so each struct's field order and sizes must match the file byte for byte.
 * GetCustomerId and SetNewVariablesInFBakara use that path, while the other two public methods
 * work on text lines. The fallback walks ConfigManager.OriginalFoldersList, so
 * ConfigManager.GetInstance must have run first. Failures are logged and turned into 0, false or
 * an error string rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ZenleNo.Utility
{
    /// <summary>
    /// Stateless: every member is static and works only on the path or file it is given.
    /// </summary>
    class CustomExternalResources
    {
        #region Structs
        /// <summary>
        /// Pack = 1 with CharSet.Ansi makes each char field one byte and leaves no padding, so the
        /// record is 250 bytes and the field offsets follow declaration order exactly. ByValTStr
        /// sizes count the terminating null, so a string field holds at most SizeConst - 1
        /// characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        struct FBakaraMsvStruct
        {
            /// <summary>
            /// Yes/No flags are stored as the characters '\x0' and '\x1' rather than as booleans.
            /// </summary>
            public char sug_lakoa;          // Network License (Chr(0)=No, Chr(1)=Yes)
            public char mispar_nis;         // Computer Serial Number
            public char port;               // COM1 (Chr(0)), COM2 (Chr(1)),..., COM9 (Chr(8))
            public char baud;               // 300 (Chr(0)), 600 (Chr(1)),... 38400 (Chr(7))
            public char dial_zone;          // 11 (Chr(0)), 19 (Chr(0))
            public char kamut;              // Transaction Limit Period
            /// <summary>
            /// Fixed eight-byte text slots; when the record is read, the text stops at the first
            /// null byte.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string phone1;			// Phone1
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string phone2;			// Phone2
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string phone3;			// Phone3
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string opr;				// GetCard()
            public char pulse;		        // Pulse Dial (Chr(0)=No, Chr(1)=Yes)
            public char modem_type;			// USR 3.0 (Chr(0)), USR 2.4 (Chr(1)), AS IS (Chr(2))
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string mem;				// MEM for Modem (Hex)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string irq;				// IRQ for Modem
            public char path;			    // directory path change (Chr(0)=No, Chr(1)=Yes)
            public char change_record;		// change value in location
            public char show_record;		// show value in location
            public char cash;			    // show cash and tchigin at screen (Chr(0)=No, Chr(1)=jalnelix, Chr(2)=lakoach)
            public char signer;				// NA
            public char help;				// Help Window at the second party (Chr(0)=No, Chr(1)=Yes)
            public char direct_only;		// Direct only (Chr(0)=No, Chr(1)=Yes)
            public char rts;			    // Ready To Send flow control for serial connection (CTS)
            public char tcpip;				// TCP/IP (Chr(0)=No, Chr(1)=Yes)
            public byte tcp1;               // IP of TCP Adapter(tcp1.tcp2.tcp3.tcp4)
            public byte tcp2;               // IP of TCP Adapter(tcp1.tcp2.tcp3.tcp4)
            public byte tcp3;               // IP of TCP Adapter(tcp1.tcp2.tcp3.tcp4)
            public byte tcp4;               // IP of TCP Adapter(tcp1.tcp2.tcp3.tcp4)
            /// <summary>
            /// Kept as two raw bytes; nothing here assembles them into a port number, so their
            /// order stays as it is in the file.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] tcpport;			// Port of TCP Adapter 
            public byte tapi; 			    // TAPI( Chr(0)=No, Chr(1)=Yes) 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string device;			// Device name
            public char internet;			// Internet connection(FTP) (Chr(0)=No, Chr(1)=Yes)
            public char duplicate_files;	// Duplicate Files - Down Files For Customers
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 35)]
            public string default_path;     // Directory path to the `Jalnelix` files
            public char net_work;		    // MSV Resides On A Network Servers
            public char library_lock;		// Record Libary Lockig (By Client/Hard Disk Only)
            /// <summary>
            /// Set to '\x1' by SetNewVariablesInFBakara; it lies near the end of the record, so a
            /// shorter file leaves it zero when read.
            /// </summary>
            public char useInternalHttps;   // Use internal https communication
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string szURL;			// HTTPS URL
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szCertName;		// Secret certificate name
        }

        /// <summary>
        /// No CharSet is given, so the C# default of Ansi applies, and the 1024, 1024, 4 and 2044
        /// byte fields add up to a 4096-byte read; only Disket, at byte offset 2048, is used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct FStatusExeStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string Start;    // 1024
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string Name;     // 1024
            /// <summary>
            /// Read as a 32-bit integer in the machine's byte order, which is little-endian on
            /// Windows.
            /// </summary>
            public int Disket;     // 4
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2044)]
            public string End;         // 2044
        }

        #endregion Struct

        /// <summary>
        /// Returns 0 both when fstatus.exe is missing and when reading it fails; otherwise it
        /// returns the Disket value widened to long.
        /// </summary>
        public static long GetCustomerId(string path)
        {
            var structFromFile = new FStatusExeStruct();
            long customerId = 0;
            string strFullFileName = Path.Combine(path, "fstatus.exe");
            if (!File.Exists(strFullFileName))
            {
                Logger.Log(Logger.Level.Error, $"GetCustomerId. Cannot open file {strFullFileName}, file doesn't exist or not readable",
                    Error.GetErrorId(Error.ErrorsEnum.FileNotfound));
                return customerId;
            }

            try
            {
                // A file shorter than 4096 bytes is still converted with the missing bytes left as
                // zero, so Disket can come back as 0 without an exception.
                structFromFile = ReadStructFromFile<FStatusExeStruct>(strFullFileName);
                customerId = structFromFile.Disket;
            }
            catch (Exception e)
            {
                Logger.Log(Logger.Level.Error, $"CustomExternalResources.GetCustomerId. Cannot get CustomerId from file:{strFullFileName}, Error:  Malformed file structure, {e}",
                    Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
            }

            return customerId;
        }

        /// <summary>
        /// Add a new variables to the fbakara.msv -> internal https url etc.
        /// </summary>
        /// <returns></returns>
        public static bool SetNewVariablesInFBakara(string path)
        {
            // Reads the whole record, changes six fields and writes it back, so every other field
            // keeps the value read from disk.
            var structFromFile = new FBakaraMsvStruct();
            string strFullFileName = Path.Combine(path, "fbakara.msv");
            if(!File.Exists(strFullFileName))
            {
                Logger.Log(Logger.Level.Error, $"SetNewVariablesInFBakara. Cannot open file {strFullFileName}, file doesn't exist or not readable",
                    Error.GetErrorId(Error.ErrorsEnum.FileNotfound));
                return false;
            }

            try
            {
                structFromFile = ReadStructFromFile<FBakaraMsvStruct>(strFullFileName);
                // Turns on the internal HTTPS flag and turns off the internet, network and TCP/IP
                // flags, using the file's '\x0'/'\x1' convention.
                structFromFile.useInternalHttps = '\x1';
                structFromFile.internet = '\x0';
                structFromFile.net_work = '\x0';
                structFromFile.tcpip = '\x0';
                // Each string must fit its slot: szCertName takes up to 31 characters and szURL up
                // to 63, and longer text would be cut by the marshaller.
                structFromFile.szCertName = "JalnelixDesktop";
                structFromFile.szURL = "desktop.clearing.example";
                // FileMode.Create truncates the file, so afterwards it is exactly the struct size
                // of 250 bytes.
                WriteStructToFile<FBakaraMsvStruct>(strFullFileName, structFromFile);
                return true;
            }
            catch (Exception e)
            {
                Logger.Log(Logger.Level.Error, $"SetNewVariablesInFBakara. Cannot set vars in file:{strFullFileName}, Error: {e}",
                    Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
            }

            return false;
        }

        /// <summary>
        /// Reads up to Marshal.SizeOf(T) bytes; a short file is logged but not rejected, and the
        /// unread tail of the buffer stays zero. FileShare.Read lets other readers open the file at
        /// the same time.
        /// </summary>
        static T ReadStructFromFile<T>(string filePath) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] data = new byte[size];

            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                if (br.Read(data, 0, size) < size)
                    Logger.Log(Logger.Level.Error, 
                        $"File does not contain enough data for the struct. Probably our struct (FBakaraMsvStruct) is not updated.",
                        Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
            }

            return ByteArrayToStructure<T>(data);
        }

        /// <summary>
        /// Copies the bytes into unmanaged memory and lets the marshaller build the struct from
        /// them; the finally block frees that memory even when conversion throws. The array must
        /// hold at least Marshal.SizeOf(T) bytes, or Marshal.Copy throws.
        /// </summary>
        static T ByteArrayToStructure<T>(byte[] data) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(data, 0, ptr, size);
                return (T)Marshal.PtrToStructure(ptr, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Replaces the whole file with the marshalled bytes; FileShare.None keeps others from
        /// opening it during the write.
        /// </summary>
        static void WriteStructToFile<T>(string filePath, T obj) where T : struct
        {
            byte[] data = StructureToByteArray(obj);

            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                bw.Write(data);
            }
        }

        /// <summary>
        /// Inverse of ByteArrayToStructure: marshals the struct into unmanaged memory, copies the
        /// bytes out, and frees the memory in the finally block.
        /// </summary>
        static byte[] StructureToByteArray<T>(T obj) where T : struct
        {
            int size = Marshal.SizeOf<T>(obj);
            byte[] arr = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr<T>(obj, ptr, true);
                Marshal.Copy(ptr, arr, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return arr;
        }

        /// <summary>
        /// Fail back option in the case that the upgrade fails.
        /// </summary>
        public static void SetFallBackSolutionForFailedUpgrade()
        {
            // this will change the value of `verify`. If the value was 1, it will be 0.
            // if the value is 0, it will remain 0.
            try
            {
                // The try encloses the whole loop, so an exception in one folder stops the
                // remaining folders from being processed.
                foreach (string jalnelixPath in ConfigManager.OriginalFoldersList)
                {
                    if (Directory.Exists(jalnelixPath))
                    {
                        string strFullFileName = Path.Combine(jalnelixPath, "stunnel.conf");
                        if (File.Exists(strFullFileName))
                        {
                            string[] textLines = File.ReadAllLines(strFullFileName);
                            for (int i = 0; i < textLines.Length; i++)
                            {
                                // The pattern matches verify only at the start of a line after
                                // optional spaces, in any case, so "  Verify=1 # x" becomes
                                // "verify = 0 # x". The leading spaces go and the text after the
                                // digits stays, and a line such as "noverify=1" is left alone.
                                textLines[i] = Regex.Replace(textLines[i], @"^\s*verify\s*=\s*\d+", "verify = 0", RegexOptions.IgnoreCase);
                            }
                            // Every stunnel.conf found is rewritten, even when no line changed.
                            File.WriteAllLines(strFullFileName, textLines);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(Logger.Level.Error, $"SetFallBackSolutionForFailedUpgrade. Cannot set verify in stunnel.conf, Error: {e}",
                    Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
            }
        }

        /// <summary>
        /// Replaces the value on each line whose text before the first '=', once trimmed, equals a
        /// key exactly, with case counting. For example, vars {verify: "0"} turns "verify=1" into
        /// "verify = 0", dropping the old value and anything after a second '='. Returns true once
        /// the file is written, even if no key matched; errors is set only on failure.
        /// </summary>
        public static bool AlterConfigurationFile(string filename, Dictionary<string, string> vars, out string errors)
        {
            errors = string.Empty;
            bool bReturn = false;
            try
            {
                if (File.Exists(filename))
                {
                    string[] textLines = File.ReadAllLines(filename);
                    for (int i = 0; i < textLines.Length; i++)
                    {
                        foreach (var kvp in vars)
                        {
                            string varToFind = kvp.Key;
                            if (textLines[i].Contains("=") && textLines[i].Split(new[] { '=' })[0].Trim() == varToFind)
                            {
                                string[] splitedLine = textLines[i].Split(new[] { '=' });
                                if(splitedLine.Length > 0)
                                {
                                    // The new value is trimmed; a null value would throw here and
                                    // be reported by the generic catch.
                                    string correctLine = splitedLine[0].Trim() + " = " + kvp.Value.Trim(); // recreate the line with new value
                                    textLines[i] = correctLine;
                                    Logger.Log(Logger.Level.Info, "AlterConfigurationFile: The var " + kvp.Key + " replaced with " + kvp.Value.Trim(), Error.GetErrorId(Error.ErrorsEnum.OK));
                                    // Stops at the first matching key, so each line is rewritten
                                    // at most once.
                                    break;
                                }
                            }
                        }
                    }
                    // Lines that matched no key are written back unchanged, in their original
                    // order.
                    File.WriteAllLines(filename, textLines);
                    bReturn = true;
                }
                else
                {
                    errors += "The file " + filename + ", could not be opened.";
                    Logger.Log(Logger.Level.Error, $"The file {filename}, could not be opened. Not found", Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
                }
            }
            catch (UnauthorizedAccessException uaEx)
            {
                // Permission failures get their own message; any other exception, including IO
                // errors, falls through to the next catch.
                errors += "The file " + filename + ", could not be opened. Read/Write Permissions.";
                Logger.Log(Logger.Level.Error, $"The file {filename}, could not be opened. Read/Write Permissions. Error 1:{uaEx}", Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
            }
            catch (Exception exc)
            {
                errors += "The file " + filename + ", could not be opened. Error:" + exc.Message;
                Logger.Log(Logger.Level.Error, $"The file {filename}, could not be opened. Read/Write Permissions. Error 2:{exc}", Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
            }

            return bReturn;

        }
    }
}
