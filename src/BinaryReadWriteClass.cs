/*
 * Builds small binary frame files from fixed header byte arrays plus caller data, and provides
 * file helpers: whole-file reads, MD5 and SHA1 hex digests, hex string conversion, byte sums and
 * sub-array copies. The frame writers get a byte-sum checksum from ComputeAdditionChecksum and a
 * length field that StringToByteArray turns from a hex string into bytes, then write the fields in
 * a fixed order through a BinaryWriter. All members are static and keep no fields, and each call
 * opens and closes its own streams.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Collections;


namespace Launcher
{
    public class BinaryReadWriteClass
    {
        /// <summary>
        /// Writes the fixed header followed by an empty payload to a fixed path, reporting progress
        /// on the console. Only IOException is caught and printed; any other exception leaves the
        /// method.
        /// </summary>
        public static void WriteBinary()
        {
            try
            {
                Console.WriteLine("Binary Writer");
                byte[] destMac = new byte[] { 0x84, 0xCC, 0xFA, 0x75, 0x9A, 0x9D, 0x3B, 0x6D, 0x5A, 0xE1, 0xE8, 0x3A, 0xC6, 0x0E, 0x6C, 0x7B, 0x44, 0x5C, 0x10, 0x36 };
                byte[] companyId = new byte[] { 0x61 };
                byte[] integratedServicesDigitalNetworkNumber = new byte[] { 0x9E, 0xC7, 0x96 };
                uint checksum;
                byte[] data = new byte[] { };

                byte[] outputPdu = new byte[] { };

                string path = @"C:\MC.bin";
                // data is empty here, so the sum is 0 and the checksum field is written as four
                // zero bytes.
                checksum = ComputeAdditionChecksum(data);

                // FileMode.Create truncates an existing file. The bytes go out as 20 bytes
                // destMac, 1 byte companyId, 3 bytes number, a 4-byte little-endian uint checksum,
                // then outputPdu and data, which are both empty.
                using (BinaryWriter binWriter =
                new BinaryWriter(File.Open(path, FileMode.Create)))
                {
                    //destMAC
                    binWriter.Write(destMac);
                    //companyId
                    binWriter.Write(companyId);
                    //integratedServicesDigitalNetworkNumber
                    binWriter.Write(integratedServicesDigitalNetworkNumber);
                    //checksum
                    binWriter.Write(checksum);
                    //messageNumber and data
                    binWriter.Write(outputPdu);
                    binWriter.Write(data);

                }


                Console.WriteLine("Data Written!");
                Console.WriteLine();

            }
            catch (IOException e)
            {
                Console.WriteLine("Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Writes one frame to fileName: 20 bytes destMac, the 1- or 2-byte length field, 3 bytes
        /// companyId, a 4-byte checksum, the empty number field, then datamau. Any exception,
        /// including a null datamau failing in ComputeAdditionChecksum, is swallowed and reported
        /// only as false.
        /// </summary>
        public static bool MakefileNew(byte[] datamau, string fileName)
        {
            bool ifOk = false;
            try
            {
                byte[] destMac = new byte[] { 0x84, 0xCC, 0xFA, 0x75, 0x9A, 0x9D, 0x3B, 0x6D, 0x5A, 0xE1, 0xE8, 0x3A, 0xC6, 0x0E, 0x6C, 0x7B, 0x44, 0x5C, 0x10, 0x36 };
                byte[] companyId = new byte[] { 0x9E, 0xC7, 0x96 };

                byte[] length;
                byte[] integratedServicesDigitalNetworkNumber = new byte[] { };
                string lenhtech;
                uint checksum;

                // Adds the byte sums of every field, so the checksum covers the header bytes as
                // well as the payload, and it wraps modulo 2^32. A datamau of {1, 2} adds 3 to the
                // header total.
                checksum = ComputeAdditionChecksum(destMac) + ComputeAdditionChecksum(companyId) + ComputeAdditionChecksum(integratedServicesDigitalNetworkNumber) + ComputeAdditionChecksum(datamau);

                // The total is 20 + 3 + 0 + 4 + datamau.Length + 1, which is 28 + datamau.Length,
                // so the two-byte branch is taken once datamau has more than 227 bytes.
                if (destMac.Length + companyId.Length + integratedServicesDigitalNetworkNumber.Length + 4 + datamau.Length + 1 > 255)
                {
                    // With 300 payload bytes, 328 - 12 = 316 formats as "13c", because x2 sets
                    // only a minimum of two digits.
                    lenhtech = String.Format("{0:x2}", destMac.Length + companyId.Length + integratedServicesDigitalNetworkNumber.Length + 4 + datamau.Length + 1 - 12);
                    // Parsing back and formatting with x4 pads to an even "013c", giving the bytes
                    // 0x01 and 0x3C. A value above 0xFFFF would give five digits,
                    // StringToByteArray would then throw, and the method returns false.
                    lenhtech = String.Format("{0:x4}", Convert.ToInt32(lenhtech, 16));
                }
                else
                {
                    // This branch handles totals from 28 to 255, so x2 always gives exactly two
                    // digits and one length byte. For example, 10 payload bytes give 38, which is
                    // "26", which is 0x26.
                    lenhtech = String.Format("{0:x2}", destMac.Length + companyId.Length + integratedServicesDigitalNetworkNumber.Length + 4 + datamau.Length + 1);// tinh
                }
                length = StringToByteArray(lenhtech);

                using (BinaryWriter binWriter = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                {
                    //destMAC
                    binWriter.Write(destMac);
                    //length
                    binWriter.Write(length);
                    //companyId
                    binWriter.Write(companyId);
                    //checksum
                    binWriter.Write(checksum);
                    //integratedServicesDigitalNetworkNumber
                    binWriter.Write(integratedServicesDigitalNetworkNumber);

                    //messageNumber and data
                    binWriter.Write(datamau);
                    binWriter.Flush();
                    binWriter.Close();
                }

                // Reached only when every write and the close succeeded.
                ifOk = true;

            }
            catch
            {
                ifOk = false;
            }

            return ifOk;
        }
        /// <summary>
        /// Follows the same steps and byte layout as MakefileNew, so both produce identical files
        /// for the same input.
        /// </summary>
        public static bool MakefileNew2(byte[] datamau, string fileName)
        {
            bool ifOk = false;
            try
            {
                byte[] destMac = new byte[] { 0x84, 0xCC, 0xFA, 0x75, 0x9A, 0x9D, 0x3B, 0x6D, 0x5A, 0xE1, 0xE8, 0x3A, 0xC6, 0x0E, 0x6C, 0x7B, 0x44, 0x5C, 0x10, 0x36 };
                byte[] companyId = new byte[] { 0x9E, 0xC7, 0x96 };

                byte[] length;
                byte[] integratedServicesDigitalNetworkNumber = new byte[] { };
                string lenhtech;
                uint checksum;

                checksum = ComputeAdditionChecksum(destMac) + ComputeAdditionChecksum(companyId) + ComputeAdditionChecksum(integratedServicesDigitalNetworkNumber) + ComputeAdditionChecksum(datamau);

                if (destMac.Length + companyId.Length + integratedServicesDigitalNetworkNumber.Length + 4 + datamau.Length + 1 > 255)
                {
                    lenhtech = String.Format("{0:x2}", destMac.Length + companyId.Length + integratedServicesDigitalNetworkNumber.Length + 4 + datamau.Length + 1 - 12);
                    lenhtech = String.Format("{0:x4}", Convert.ToInt32(lenhtech, 16));
                }
                else
                {
                    lenhtech = String.Format("{0:x2}", destMac.Length + companyId.Length + integratedServicesDigitalNetworkNumber.Length + 4 + datamau.Length + 1);// tinh
                }
                length = StringToByteArray(lenhtech);

                using (BinaryWriter binWriter = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                {
                    //destMAC
                    binWriter.Write(destMac);
                    //length
                    binWriter.Write(length);
                    //companyId
                    binWriter.Write(companyId);
                    //checksum
                    binWriter.Write(checksum);
                    //integratedServicesDigitalNetworkNumber
                    binWriter.Write(integratedServicesDigitalNetworkNumber);

                    //messageNumber and data
                    binWriter.Write(datamau);
                    binWriter.Flush();
                    binWriter.Close();
                }

                ifOk = true;

            }
            catch
            {
                ifOk = false;
            }

            return ifOk;
        }
        /// <summary>
        /// Turns each char's UTF-16 code into lowercase hex with at least two digits, so "AB"
        /// becomes "4142". A char above 0xFF adds more than two digits, for example 0x110 gives
        /// "110".
        /// </summary>
        public static string ConvertToHex(string asciiString)
        {
            string hex = "";
            string input = asciiString;

            for (int i = 0; i < input.Length; i++)
            {
                int letter = input[i];
                hex += String.Format("{0:x2}", Convert.ToUInt32(letter.ToString()));
            }
            return hex;
        }

        /// <summary>
        /// Reads each pair of hex digits as one byte, so "013c" becomes {0x01, 0x3C}. An odd length
        /// makes the last Substring throw ArgumentOutOfRangeException, and a non-hex character
        /// throws FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            int len = hex.Length;
            byte[] bytes = new byte[len / 2];
            for (int i = 0; i < len; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Sizes the buffer from the stream length and fills it with a single Read call.
        /// </summary>
        public static byte[] GetBinaryFile(string filename)
        {
            byte[] bytes;
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
            }
            return bytes;
        }
        /// <summary>
        /// Reads the file the same way as GetBinaryFile and wraps it in a BitArray, in which bit
        /// 8*i+j is bit j of byte i, counting from the least significant bit.
        /// </summary>
        static BitArray GetFileBits(string filename)
        {
            byte[] bytes;
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
            }
            return new BitArray(bytes);
        }

        /// <summary>
        /// Returns the MD5 as 32 lowercase hex digits. BitConverter gives "AB-CD-..." pairs, which
        /// are joined and lowercased, so the result matches GetMD5HashFromFile.
        /// </summary>
        public static string checkMD5(string filename)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        /// <summary>
        /// Builds the same lowercase hex as checkMD5, one byte at a time with the "x2" format.
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the SHA1 of the file as 40 lowercase hex digits.
        /// </summary>
        public static string GetSHA1HashFromFile(string fileName)
        {
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            var sha = new SHA1CryptoServiceProvider();
            byte[] retVal = sha.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }

        //returns the full 32-bit checksum
        public static uint ComputeAdditionChecksum(byte[] data)
        {
            // Each byte is widened to uint and added in unchecked arithmetic, so {0xFF, 0x02}
            // gives 257, and an empty array gives 0.
            uint value = 0;
            foreach (uint b in data)
                value += b;
            return value;
        }
        /// <summary>
        /// Copies count bytes starting at srcIndex, so src {10, 20, 30, 40} with srcIndex 1 and
        /// count 2 gives {20, 30}. A range past the end of src throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] getarray(byte[] src, int srcIndex, int count)
        {
            int j = 0;
            byte[] retval = new byte[count];
            for (int i = srcIndex; i < count + srcIndex; i++)
            {
                retval[j] = src[i];
                j++;
            }
            return retval;
        }
        /// <summary>
        /// File.Create overwrites any existing file. The method returns false on any exception and
        /// true after the data has been flushed and closed.
        /// </summary>
        public static bool SaveData(string FileName, byte[] Data)
        {
            try
            {
                BinaryWriter Writer = new BinaryWriter(File.Create(FileName));
                Writer.Write(Data);
                Writer.Flush();
                Writer.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
