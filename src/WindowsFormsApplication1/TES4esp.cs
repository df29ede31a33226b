/*
 * Loads a binary record file into memory and writes it back out. The 24-byte header record, the 18
 * HEDR bytes and the header subrecords go into a header struct. Everything after them becomes a
 * tree of nodes under one root: GRUP nodes for groups and plain nodes for records, whose subrecord
 * fields are kept in a list. readESP fills the tree through the recursive grabNode. Callers change
 * fields with wrField and call writeESP, which first works out every GRUP's size from its children
 * and then writes the tree depth-first in file order, zlib-compressing records when asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Ionic.Zlib;
using AzazelDev.Collections.Trees;

namespace WindowsFormsApplication1
{
    class TES4esp
    {
        /// <summary>
        /// One tree entry, used both for GRUP groups and for records; which fields count depends on
        /// whether type holds "GRUP".
        /// </summary>
        public class espNode
        {
            public byte[] type = null;
            /// <summary>
            /// For a record, the byte length of its subrecord data after any decompression. For a
            /// GRUP, the full group length including its own 24-byte header, which grabNode uses to
            /// find where the group ends.
            /// </summary>
            public uint size = 0;
            /// <summary>
            /// Only GRUP headers read or write this; writeESP gives a null label on a top-level
            /// node four zero bytes.
            /// </summary>
            public byte[] label = null;
            public uint groupType = 0;
            public uint groupStamp = 0;
            public uint flags = 0;
            public uint recID = 0;
            public uint revision = 0;
            public ushort version = 0;
            public ushort unknown = 0;
            /// <summary>
            /// After reading, the uncompressed subrecord bytes; after compressNode, the zlib output
            /// that writeESP writes for compressed records.
            /// </summary>
            public byte[] rawData = null;
            /// <summary>
            /// Parsed subrecords in file order; writeESP and compressNode rebuild output from this
            /// list, not from rawData.
            /// </summary>
            public List<espFieldRec> RECS = null;
        }

        /// <summary>
        /// A value type, so changing an entry in RECS means copying it out, editing the copy and
        /// storing it back, as wrField does.
        /// </summary>
        public struct espFieldRec
        {
            public string type;
            public byte[] data;
        }

        public struct espHEDRrec
        {
            public string type;
            public byte[] data;
        }

        /// <summary>
        /// TES4 keeps the first 24 file bytes and HEDR the next 18, both written back as is; RECS
        /// keeps the subrecords that follow until the first GRUP.
        /// </summary>
        public struct espHEDR
        {
            public byte[] TES4;
            public byte[] HEDR;
            public List<espHEDRrec> RECS;
        }

        /// <summary>
        /// Used for every 4-character type tag and for string field data; the field initializer
        /// supplies code page 1252 when the second constructor gets null.
        /// </summary>
        private Encoding SkyrimEncoding = Encoding.GetEncoding(1252);

        espNode    espRoot = new espNode();
        /// <summary>
        /// Dummy root whose children are the top-level records and groups; its own espNode is never
        /// written.
        /// </summary>
        Node<espNode> root;

        private espHEDR header;

        public TES4esp()
        {
            root = new Node<espNode>(espRoot);
            SkyrimEncoding = Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// A null encoding keeps the code page 1252 default from the field initializer.
        /// </summary>
        public TES4esp(Encoding langEnc)
        {
            root = new Node<espNode>(espRoot);
            if (langEnc != null)
            {
                this.SkyrimEncoding = langEnc;
            }
        }

        /// <summary>
        /// Hands back the tree root and copies the header struct into head; the copy still points
        /// to the same TES4 array and RECS list, so changes through either one are shared.
        /// </summary>
        public Node<espNode> getESP(ref espHEDR head)
        {
            head = header;
            return root;
        }

        /// <summary>
        /// Byte 8 of the 24-byte header is the low byte of the flags field in the record layout
        /// grabNode reads, so 0x80 here is flag bit 0x80. Needs readESP to have filled header.TES4
        /// first.
        /// </summary>
        public void setStringsBit(bool strBit)
        {
            // Set the bit only, since the "update" function should be added to each string
            if (strBit)
            {
                header.TES4[8] = (byte)(header.TES4[8] | 0x80);
            }
            else
            {
                header.TES4[8] = (byte)(header.TES4[8] & ~0x80);
            }
        }

        public bool getStringsBit()
        {
            if ((header.TES4[8] & 0x80) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies in 1024-byte chunks until Read returns 0, then flushes dest; compressNode uses it
        /// to feed both the raw buffer and the zlib stream.
        /// </summary>
        private static void CopyStream(System.IO.Stream src, System.IO.Stream dest)
        {
            var buffer = new byte[1024];
            var len = src.Read(buffer, 0, buffer.Length);
            while (len > 0)
            {
                dest.Write(buffer, 0, len);
                len = src.Read(buffer, 0, buffer.Length);
            }
            dest.Flush();
        }

        ///////////////////////////////////////////////////////////////
        /// "extraFields" allows for the field to be modified to occur in the subrecord
        /// Example:  "NNAM:2" means use the second instance of NNAM in the record if more than one exists

        public void wrField(Node<espNode> node, string strField, List<string> allFields, string strData)
        {
            // Stores strData as encoded bytes plus a trailing zero; "Iron" becomes 5 bytes, which
            // adds 5 + 6 = 11 to the record size below.
            byte[] str = new byte[SkyrimEncoding.GetBytes(strData).Length + 1];

            System.Array.Copy(SkyrimEncoding.GetBytes(strData), str, SkyrimEncoding.GetBytes(strData).Length);
            str[SkyrimEncoding.GetBytes(strData).Length] = 0;



            // A suffix such as "NNAM:2" picks the second NNAM in the record; with no suffix the
            // first match is used.
            int recPosition = 1;
            if (strField.Contains(':'))
            {
                string[] strArray = strField.Split(':');
                strField = strArray[0];
                recPosition = int.Parse(strArray[1]);
            }

            foreach (string x in allFields)
            {
                // Each entry has the form "FIELD[:n],number": the part before the comma is split
                // on ':' and the part after it must parse as an int.
                string[] extraFields = x.Split(',');

                string correctedField = extraFields[0];
                int modPos = int.Parse(extraFields[1]);

                string[] strArray = correctedField.Split(':');

                int iCounter = 0;

                if (node.Data.RECS != null)
                {
                    for (int i = 0; i < node.Data.RECS.Count; i++)
                    {
                        if (node.Data.RECS[i].type == strArray[0])
                        {
                            iCounter++;

                            // A field is only replaced when some allFields entry names the same
                            // type as strField, so a field missing from allFields is left alone.
                            if (iCounter == recPosition && node.Data.RECS[i].type == strField)
                            {
                                espFieldRec tmpRec = node.Data.RECS[i];
                                tmpRec.data = new byte[str.Length];
                                System.Array.Copy(str, tmpRec.data, str.Length);
                                node.Data.RECS[i] = tmpRec;
                                // Keeps a preceding XXXX length in step when the new data no
                                // longer fits the 2-byte field length.
                                setBigFieldLength(node, i);
                            }
                        }
                    }
                }
            }

            // Recomputes the record data size from every field: data length plus 6 bytes for the
            // type tag and the ushort length.
            uint size = 0;

            if (node.Data.RECS != null)
            {
                foreach (espFieldRec x in node.Data.RECS)
                {
                    size += (uint)(x.data.Length + 6);
                }
            }

            node.Data.size = size;
        }

        /// <summary>
        /// Same matching as the string overload, but writes a 4-byte value in place of the field's
        /// data.
        /// </summary>
        public void wrField(Node<espNode> node, string strField, List<string> allFields, uint id)
        {
            byte[] recID = new byte[4];
            // Takes the four bytes BitConverter.GetBytes gives for id; the matched field always
            // becomes exactly 4 bytes long.
            Array.Copy(BitConverter.GetBytes(id), recID, 4);

            int recPosition = 1;
            if (strField.Contains(':'))
            {
                string[] strArray = strField.Split(':');
                strField = strArray[0];
                recPosition = int.Parse(strArray[1]);
            }

            foreach (string x in allFields)
            {
                string[] extraFields = x.Split(',');

                string correctedField = extraFields[0];
                int modPos = int.Parse(extraFields[1]);

                string[] strArray = correctedField.Split(':');

                int iCounter = 0;

                for (int i = 0; i < node.Data.RECS.Count; i++)
                {
                    if (node.Data.RECS[i].type == strArray[0])
                    {
                        iCounter++;

                        if (iCounter == recPosition && node.Data.RECS[i].type == strField)
                        {
                            espFieldRec tmpRec = node.Data.RECS[i];
                            tmpRec.data = new byte[4];
                            System.Array.Copy(recID, tmpRec.data, 4);
                            node.Data.RECS[i] = tmpRec;
                            setBigFieldLength(node, i);
                        }
                    }
                }
            }

            uint size = 0;

            foreach (espFieldRec x in node.Data.RECS)
            {
                size += (uint)(x.data.Length + 6);
            }

            node.Data.size = size;
        }

        // A big field follows an XXXX field that holds its length
        private static void setBigFieldLength(Node<espNode> node, int i)
        {
            // If field i comes right after an XXXX field, that XXXX's data is set to field i's
            // length; a 70000-byte field makes XXXX hold 70000 as a uint.
            if (i > 0 && "XXXX" == node.Data.RECS[i - 1].type)
            {
                espFieldRec xxxx = node.Data.RECS[i - 1];
                xxxx.data = BitConverter.GetBytes((uint)node.Data.RECS[i].data.Length);
                node.Data.RECS[i - 1] = xxxx;
            }
        }

        /// <summary>
        /// Rebuilds the record's field bytes from RECS, sets size to their uncompressed length and
        /// replaces rawData with the zlib output. Does nothing when RECS is empty.
        /// </summary>
        public void compressNode(Node<espNode> node)
        {
            // Set the node rawData as the data from the fields in the node

            if (node.Data.RECS.Count > 0)
            {
                MemoryStream rawData = new MemoryStream();
                MemoryStream compressedData = new MemoryStream();
                // The last argument keeps compressedData open after compressedStream is closed, so
                // the compressed bytes can still be read back.
                ZlibStream compressedStream = new ZlibStream(compressedData, CompressionMode.Compress, CompressionLevel.Default, true);

                uint size = 0;

                foreach (espFieldRec x in node.Data.RECS)
                {
                    // Every field adds its data length plus 6 header bytes, matching what is
                    // written to rawData next.
                    size += (uint)(x.data.Length + 6);
                    CopyStream(new MemoryStream(SkyrimEncoding.GetBytes(x.type)), rawData);
                    CopyStream(new MemoryStream(BitConverter.GetBytes((ushort)x.data.Length)), rawData);
                    CopyStream(new MemoryStream(x.data), rawData);
                }

                node.Data.size = size;

                rawData.Seek(0, System.IO.SeekOrigin.Begin);
                CopyStream(rawData, compressedStream);
                // Closing the zlib stream writes its final block; compressedData is only complete
                // after this.
                compressedStream.Close();

                node.Data.rawData = new byte[compressedData.Length];
                compressedData.Seek(0, System.IO.SeekOrigin.Begin);
                compressedData.Read(node.Data.rawData, 0, (int)compressedData.Length);
                compressedData.Dispose();

                rawData.Dispose();
                compressedData.Dispose();
                compressedStream.Dispose();
            }
        }

        /// <summary>
        /// Returns the bytes the node and all its descendants take on disk. Compressing is a side
        /// effect: with compress set, each record visited is compressed here, and its size and
        /// rawData are replaced.
        /// </summary>
        public uint getNodeSize(Node<espNode> node, bool compress)
        {
            uint totalSize = 0;

            if ("GRUP" == SkyrimEncoding.GetString(node.Data.type))
            {
                // A GRUP counts only its 24-byte header here; its contents come from the children
                // loop below.
                totalSize += 24;
            }
            else if(compress == true)
            {
                compressNode(node);
                // 24 header bytes plus the 4-byte uncompressed-size prefix plus the compressed
                // bytes; 300 compressed bytes count as 328.
                totalSize += (uint)(node.Data.rawData.Length + 28);
            }
            else
            {
                // A record whose field data is 100 bytes counts as 124; a GRUP holding two such
                // records comes to 24 + 124 + 124 = 272.
                totalSize += (node.Data.size + 24);
            }

            if (node.Children.Count > 0)
            {
                foreach (Node<espNode> childNode in node.Children)
                {
                    totalSize += getNodeSize(childNode, compress);
                }

                return totalSize;
            }

            return totalSize;
        }

        /// <summary>
        /// Writes the header unchanged, then runs two depth-first passes: the first stores each
        /// GRUP's size, the second writes every node.
        /// </summary>
        public void writeESP(string fileName, bool compress)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Create);
            BinaryWriter binWriter = new BinaryWriter(fileStream);

            binWriter.Write(header.TES4);
            binWriter.Write(header.HEDR);

            foreach (var sub in header.RECS)
            {
                binWriter.Write(SkyrimEncoding.GetBytes(sub.type));
                binWriter.Write((ushort)sub.data.Length);
                binWriter.Write(sub.data);
            }

            Stack<Node<espNode>> nodeStack = new Stack<Node<espNode>>();

            // Labels are written only for GRUPs, so this keeps a GRUP without a label from writing
            // a null array.
            foreach (Node<espNode> x in root.Children) 
            {
                nodeStack.Push(x);

                if (x.Data.label == null)
                {
                    x.Data.label = new byte[4];
                }
            }

            // Create the group sizes
            while (nodeStack.Count > 0)
            {
                // Size pass. getNodeSize stores only the size of the group it is called on, so
                // each nested GRUP is reached here and sized on its own.
                var node = nodeStack.Pop();

                if (node != null)
                {
                    if ("GRUP" == SkyrimEncoding.GetString(node.Data.type))
                    {
                        uint size = getNodeSize(node, compress);
                        node.Data.size = size;
                    }

                    if (node.Children.Count > 0)
                    {
                        // Children are pushed last-first so the stack pops them in their stored
                        // order.
                        for (int i = (node.Children.Count - 1); i >= 0; i--)
                        {
                            nodeStack.Push(node.Children[i]);
                        }
                    }
                }
            }

            nodeStack.Clear();

            // Reverse push so the top-level nodes are written in the order they were read.
            for (int i = (root.Children.Count - 1); i >= 0; i--)
            {
                nodeStack.Push(root.Children[i]);
            }

            while (nodeStack.Count > 0)
            {
                var node = nodeStack.Pop();

                if (node != null)
                {
                    // Write the node - Write the type first since grup and field structures are different
                    if ("GRUP" == SkyrimEncoding.GetString(node.Data.type))
                    {
                        // The 24-byte group header: type, size, label, group type, stamp, version
                        // and unknown, the same order grabNode reads them in.
                        binWriter.Write(node.Data.type);
                        binWriter.Write(node.Data.size);
                        binWriter.Write(node.Data.label);
                        binWriter.Write(node.Data.groupType);
                        binWriter.Write(node.Data.groupStamp);
                        binWriter.Write(node.Data.version);
                        binWriter.Write(node.Data.unknown);
                    }
                    else
                    {
                        binWriter.Write(node.Data.type);
                        
                        // Check the compress flag. If we want to compress the data, write the correct sizes and compress the data
                        if (compress == true)
                        {
                            // The stored size covers the 4-byte uncompressed-size prefix plus the
                            // zlib bytes, and flag 0x00040000 marks the record as compressed, the
                            // same flag grabNode checks.
                            binWriter.Write((uint)(node.Data.rawData.Length + 4));
                            binWriter.Write(node.Data.flags | 0x00040000);
                        }
                        else
                        {
                            binWriter.Write(node.Data.size);
                            binWriter.Write(node.Data.flags);
                        }

                        binWriter.Write(node.Data.recID);
                        binWriter.Write(node.Data.revision);
                        binWriter.Write(node.Data.version);
                        binWriter.Write(node.Data.unknown);
                        
                        // Compress or not to compress (CHOICES!)
                        if(compress == true)
                        {
                            // For records inside a GRUP, the size pass has already run
                            // compressNode, so size holds the uncompressed length and rawData the
                            // zlib bytes.
                            binWriter.Write(node.Data.size);
                            binWriter.Write(node.Data.rawData);
                        }
                        else
                        {
                            // Holds the length from the last XXXX field; nonzero means the next
                            // field is a big one and is written with a 0 length. With XXXX holding
                            // 70000, the next field writes its tag, 0 and all 70000 bytes.
                            uint iXXXX = 0;

                            foreach (var sub in node.Data.RECS)
                            {
                                binWriter.Write(SkyrimEncoding.GetBytes(sub.type));

                                // Check to see if this is a big field
                                if(iXXXX > 0)
                                {
                                    // Big field, write 0 for the length, but make sure the field is there
                                    binWriter.Write((ushort)0);
                                    binWriter.Write(sub.data);
                                    iXXXX = 0;

                                }
                                else
                                {
                                    // Not a big field, write the field as normal
                                    binWriter.Write((ushort)sub.data.Length);
                                    binWriter.Write(sub.data);
                                }

                                // Check to see if this is the started of a big field
                                if ("XXXX" == sub.type)
                                {
                                    // Read after the current field is written, so only the field
                                    // that follows XXXX gets the 0 length.
                                    iXXXX = BitConverter.ToUInt32(sub.data, 0);
                                }
                            }
                        }

                    }

                    if (node.Children.Count > 0)
                    {
                        for (int i = (node.Children.Count - 1); i >= 0; i--)
                        {
                            nodeStack.Push(node.Children[i]);
                        }
                    }
                }
            }

            binWriter.Close();
            binWriter.Dispose();
            fileStream.Close();
        }

        /// <summary>
        /// Reads records and groups from dataPos into parent until grupSize, an absolute end offset
        /// in dataArr, not a length. dataPos is passed by ref, so after a nested call the caller
        /// resumes right after that group's contents.
        /// </summary>
        private void grabNode(Node<espNode> parent, ref byte[] dataArr, ref int dataPos, int grupSize)
        {
            // Zero means read to the end of the array.
            if (grupSize == 0)
            {
                grupSize = dataArr.Length;
            }

            // Each pass reads a run of plain records, then at most one GRUP with its contents, and
            // repeats until the end offset.
            while (dataPos < grupSize)
            {
                // Runs until a GRUP is found or until data position has exceeded the specified GRUP size
                while (dataPos < grupSize && "GRUP" != SkyrimEncoding.GetString(dataArr, dataPos, 4))
                {
                    // Read a record
                    // TYPE  4
                    espNode tmpNode = new espNode();

                    tmpNode.type = new byte[4];
                    // Record header, 24 bytes: type, size, flags, ID, revision, version, unknown;
                    // the field data follows.
                    System.Array.Copy(dataArr, dataPos, tmpNode.type, 0, 4);
                    dataPos += 4;

                    // Size  4
                    tmpNode.size = BitConverter.ToUInt32(dataArr, dataPos);
                    dataPos += 4;

                    // Flags 4
                    tmpNode.flags = BitConverter.ToUInt32(dataArr, dataPos);
                    dataPos += 4;

                    // ID    4
                    tmpNode.recID = BitConverter.ToUInt32(dataArr, dataPos);
                    dataPos += 4;

                    // Rev   4
                    tmpNode.revision = BitConverter.ToUInt32(dataArr, dataPos);
                    dataPos += 4;

                    // Version
                    tmpNode.version = BitConverter.ToUInt16(dataArr, dataPos);
                    dataPos += 2;

                    // Unknown
                    tmpNode.unknown = BitConverter.ToUInt16(dataArr, dataPos);
                    dataPos += 2;

                    // Check the fields in the nodes for any compression
                    // Set the node's raw data if nodes are compressed
                    // Field lengths need to be reset
                    if ((tmpNode.flags & 0x00040000) == 0x00040000)
                    {
                        // Clears the compressed flag, since from here on the node keeps
                        // uncompressed data; writeESP sets it again only when asked to compress.
                        tmpNode.flags &= 0xFFFBFFFF;

                        /////////////////////////////////////////////////////////
                        // Uncompress the data

                        // The stored record size must cover the 4 byte size field and stay within the file
                        if (tmpNode.size < 4 || tmpNode.size > (uint)(dataArr.Length - dataPos))
                        {
                            throw new InvalidDataException("Record size exceeds the remaining file data.");
                        }

                        // The next 4 bytes * should * be the size of the uncompressed data
                        uint uncompressedSize = BitConverter.ToUInt32(dataArr, dataPos);

                        // Copy the data into a data array
                        byte[] compressedData = new byte[tmpNode.size - 4];
                        // The record's size covers the 4-byte uncompressed-size prefix, so the
                        // zlib stream is size - 4 bytes starting just after it; dataPos skips the
                        // whole record.
                        System.Array.Copy(dataArr, dataPos + 4, compressedData, 0, tmpNode.size - 4);
                        dataPos += (int)tmpNode.size;

                        MemoryStream toBeDecompressed = new MemoryStream(compressedData);
                        MemoryStream decompressedStream = new MemoryStream();
                        // In decompress mode, bytes written to this stream come out decompressed
                        // in decompressedStream, which stays open for reading afterwards.
                        ZlibStream decompressionStream = new ZlibStream(decompressedStream, CompressionMode.Decompress, true);

                        // Fire the data at the compressed streams
                        var byteBuffer = new byte[1024];
                        var bytesToWrite = toBeDecompressed.Read(byteBuffer, 0, byteBuffer.Length);
                        while (bytesToWrite > 0)
                        {
                            decompressionStream.Write(byteBuffer, 0, bytesToWrite);
                            bytesToWrite = toBeDecompressed.Read(byteBuffer, 0, byteBuffer.Length);
                        }

                        // Close all of the compressed data stuff
                        decompressionStream.Flush();

                        // Whatever data is left in decompressedStream must be the entire decompressedData buffer
                        // Get the length for the new nodes size
                        tmpNode.size = (uint)decompressedStream.Length;

                        // A mismatch is only reported; parsing goes on with the length actually
                        // produced.
                        if (tmpNode.size != uncompressedSize)
                        {
                            MessageBox.Show("Decompression size mismatch!\n  Stored: " + uncompressedSize + "\n  Result: " + tmpNode.size);
                        }

                        tmpNode.rawData = new byte[tmpNode.size];
                        System.Array.Copy(decompressedStream.ToArray(), 0, tmpNode.rawData, 0, tmpNode.size);

                        // Only set the subRecord objects if it has any subrecords to read
                        int subRcrdStart = 0;

                        tmpNode.RECS = new List<espFieldRec>();

                        uint iXXXX = 0;

                        // Parse the subRecord data
                        while (subRcrdStart < tmpNode.size)
                        {
                            // Each subrecord starts with a 4-byte type tag, then a ushort length,
                            // then the data.
                            string type = SkyrimEncoding.GetString(tmpNode.rawData, subRcrdStart, 4);
                            subRcrdStart += 4;

                            uint length;

                            if (iXXXX > 0)
                            {
                                // It's a big field, set the length from the field preceding this field
                                // (limited to the data remaining in the record)
                                subRcrdStart += 2;
                                // A field after XXXX ignores its own 2-byte length. With XXXX
                                // holding 70000 but only 500 bytes left, length becomes 500.
                                length = Math.Min(iXXXX, (uint)Math.Max(tmpNode.rawData.Length - subRcrdStart, 0));
                                iXXXX = 0;
                            }
                            else
                            {
                                // It must be a regular field
                                length = BitConverter.ToUInt16(tmpNode.rawData, subRcrdStart);
                                subRcrdStart += 2;
                            }

                            espFieldRec tmpRecord;
                            tmpRecord.type = type;
                            tmpRecord.data = new byte[length];
                            // Copies at most what remains in rawData; a short final field keeps
                            // zeros at its end, and subRcrdStart still moves past the full
                            // allocated length, so the loop ends.
                            if (subRcrdStart + length < tmpNode.rawData.Length)
                            {
                                System.Array.Copy(tmpNode.rawData, subRcrdStart, tmpRecord.data, 0, length);
                            }
                            else
                            {
                                System.Array.Copy(tmpNode.rawData, subRcrdStart, tmpRecord.data, 0, tmpNode.rawData.Length - subRcrdStart);
                            }
                            // tmpRecord.data is an output of the creation of this array
                            subRcrdStart += tmpRecord.data.Length;

                            tmpNode.RECS.Add(tmpRecord);

                            // Check for a big field
                            if ("XXXX" == type)
                            {
                                // Stores the big length for the next field only; iXXXX goes back
                                // to zero once that field is read.
                                iXXXX = BitConverter.ToUInt32(tmpRecord.data, 0);
                            }
                        }
                    }
                    else
                    {
                        // Uncompressed record: the field data is copied straight from the file,
                        // and size stays the stored value.
                        if (tmpNode.size > (uint)(dataArr.Length - dataPos))
                        {
                            throw new InvalidDataException("Record size exceeds the remaining file data.");
                        }

                        tmpNode.rawData = new byte[tmpNode.size];
                        System.Array.Copy(dataArr, dataPos, tmpNode.rawData, 0, tmpNode.size);
                        dataPos += (int)tmpNode.size;

                        // Save the subrecords for proper data placement

                        // Only set the subRecord objects if it has any subrecords to read
                        int subRcrdStart = 0;

                        tmpNode.RECS = new List<espFieldRec>();

                        uint iXXXX = 0;

                        while (subRcrdStart < tmpNode.size)
                        {
                            // Record Type
                            string type = SkyrimEncoding.GetString(tmpNode.rawData, subRcrdStart, 4);

                            // Reads the ushort length at offset 4, after the type tag; the 6
                            // header bytes are skipped through the +6 offsets below.
                            uint length = BitConverter.ToUInt16(tmpNode.rawData, subRcrdStart + 4);

                            // A big field takes its length from the XXXX field preceding it
                            if (iXXXX > 0)
                            {
                                length = iXXXX;
                                iXXXX = 0;
                            }

                            espFieldRec tmpRecord;
                            tmpRecord.type = type;
                            tmpRecord.data = new byte[length];
                            // Same end clamp as in the compressed branch: the field is sized to
                            // the declared length, but only the bytes present are copied.
                            if (subRcrdStart + 6 + length < tmpNode.rawData.Length)
                            {
                                System.Array.Copy(tmpNode.rawData, subRcrdStart + 6, tmpRecord.data, 0, length);
                            }
                            else
                            {
                                System.Array.Copy(tmpNode.rawData, subRcrdStart + 6, tmpRecord.data, 0, tmpNode.rawData.Length - subRcrdStart - 6);
                            }
                            // tmpRecord.data length is an output of the creation of this array
                            subRcrdStart += tmpRecord.data.Length + 6;

                            tmpNode.RECS.Add(tmpRecord);

                            if ("XXXX" == type)
                            {
                                iXXXX = BitConverter.ToUInt32(tmpRecord.data, 0);
                            }
                        }
                    }

                    // Append the new tree node
                    Node<espNode> tmpTreeNode = new Node<espNode>(tmpNode);
                    // Records become leaf children of the current parent; only GRUPs get children.
                    parent.Children.Add(tmpTreeNode);
                }

                // Read the group recursively
                if (dataPos < grupSize)
                {
                    if ("GRUP" == SkyrimEncoding.GetString(dataArr, dataPos, 4))
                    {
                        // Read the GRUP
                        int grupPos = dataPos;
                        espNode tmpNode = new espNode();

                        // TYPE
                        tmpNode.type = new byte[4];
                        System.Array.Copy(dataArr, dataPos, tmpNode.type, 0, 4);
                        dataPos += 4;

                        // Size
                        tmpNode.size = BitConverter.ToUInt32(dataArr, dataPos);
                        dataPos += 4;

                        // Label
                        tmpNode.label = new byte[4];
                        System.Array.Copy(dataArr, dataPos, tmpNode.label, 0, 4);
                        dataPos += 4;

                        // Group Type
                        tmpNode.groupType = BitConverter.ToUInt32(dataArr, dataPos);
                        dataPos += 4;

                        // Stamp
                        tmpNode.groupStamp = BitConverter.ToUInt32(dataArr, dataPos);
                        dataPos += 4;

                        // Unknown
                        tmpNode.version = BitConverter.ToUInt16(dataArr, dataPos);
                        dataPos += 2;

                        // Unknown
                        tmpNode.unknown = BitConverter.ToUInt16(dataArr, dataPos);
                        dataPos += 2;

                        // Recursively read the new GRUP. Assume the new group size is an offset from
                        // the beginning of the new GRUP
                        grupPos += (int)tmpNode.size;
                        // grupPos now holds the group's end offset: a GRUP at offset 1000 with
                        // size 524 has its children read up to offset 1524.
                        Node<espNode> tmpTreeNode = new Node<espNode>(tmpNode);
                        parent.Children.Add(tmpTreeNode);

                        // Children are read into the new group; when this returns, dataPos is at
                        // or past the group's end and reading goes on at the parent's level.
                        grabNode(tmpTreeNode, ref dataArr, ref dataPos, grupPos);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole file into one array, splits off the header, then builds the tree from
        /// the first GRUP onward.
        /// </summary>
        public void readESP(string fileName)
        {
            FileStream srcInput = File.OpenRead(fileName);
            BinaryReader inBR = new BinaryReader(srcInput);

            Int64 dataSize = srcInput.Length;
            byte[] dataArr = inBR.ReadBytes((int)dataSize);
            inBR.Close();
            srcInput.Close();

            // Parse the header
            // 24 Bytes of TES4 record Data + Encoding 
            header.TES4 = new byte[24];
            // The first 24 bytes are kept as the raw header record; setStringsBit and
            // getStringsBit work on this copy.
            System.Array.Copy(dataArr, header.TES4, 24);
            int dataPos = 24;

            // 18 Bytes of HEDR record Data
            header.HEDR = new byte[18];
            System.Array.Copy(dataArr, dataPos, header.HEDR, 0, header.HEDR.Length);
            dataPos += header.HEDR.Length;

            header.RECS = new List<espHEDRrec>();
            string tmpType = SkyrimEncoding.GetString(dataArr, dataPos, 4);

            // Header subrecords run until the first GRUP tag. After HEDR at offset 42, a CNAM with
            // length 5 takes 4 + 2 + 5 bytes, moving dataPos to 53.
            while( ("GRUP" != tmpType) && (dataPos < dataArr.Length))
            {
                int tmpHdrLen = BitConverter.ToUInt16(dataArr, dataPos + 4);

                espHEDRrec subrec;
                subrec.type = tmpType;
                subrec.data = new byte[tmpHdrLen];
                System.Array.Copy( dataArr, dataPos + 6, subrec.data, 0, tmpHdrLen);
                dataPos = dataPos + subrec.data.Length + 6;

                header.RECS.Add(subrec);

                // The next type tag is read only while at least 4 bytes remain.
                if (dataPos < (dataArr.Length - 4))
                {
                    tmpType = SkyrimEncoding.GetString(dataArr, dataPos, 4);
                }
            }

            // Clear to children
            root.Children.Clear();

            // The tree is cleared above, so a second readESP replaces the earlier content.
            // grabNode with the full array length as its end reads every remaining group and
            // record.
            while (dataPos < dataArr.Length)
            {
                // Read the data
                // Pass the root node, the array, and "dataPos" stating at the beginning of the stream
                grabNode(root, ref dataArr, ref dataPos, dataArr.Length);
            }
        }
    }
}
