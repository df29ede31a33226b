/*
 * Shared helpers for the UI tests. Ui drives forms through reflection on their private designer
 * fields and handlers, and Files writes small plugin and string-table files byte by byte, then
 * reads plugins back as comparable text. A test builds files with Files, opens them in a FormMain
 * from Ui.NewMain, and acts through menu clicks or WithDialog. It then compares Dump output or
 * grid rows. The tests share the process-wide message loop, Application.OpenForms and
 * Properties.Settings.Default, so the assembly attribute runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication1.Tests
{
    // Reaches the forms' designer fields and handlers the way a user's click would.
    static class Ui
    {
        public static T Get<T>(object o, string name)
        {
            // Finds instance fields whether public or not, which reaches designer-made controls. A
            // wrong name makes GetField return null, so GetValue throws NullReferenceException; a
            // wrong T throws InvalidCastException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static void Call(object o, string name, params object[] args)
        {
            // NonPublic lets tests call protected overrides such as
            // DataGridView.OnColumnHeaderMouseClick and private event handlers. Exceptions thrown
            // by the invoked method arrive wrapped in TargetInvocationException.
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        public static void Click(object o, string menuItem)
        {
            Get<ToolStripMenuItem>(o, menuItem).PerformClick();
            // DoEvents lets the messages queued by the click, such as a form's Show or Close, be
            // handled before the test checks the result.
            Application.DoEvents();
        }

        public static DataGridView Grid(FormMain main, int tab)
        {
            // Indexes 0, 1 and 2 map to the three grids in this order; any other index throws
            // IndexOutOfRangeException.
            return Get<DataGridView>(main, new[] { "dgvStrings", "dgvDLStrings", "dgvILStrings" }[tab]);
        }

        // Runs act on the dialog of type T that the menu item opens modally.
        public static void WithDialog<T>(FormMain main, string menuItem, Action<T> act) where T : Form
        {
            WithDialog(() => Click(main, menuItem), act);
        }

        /// <summary>
        /// ShowDialog blocks inside open, so act cannot simply run after it. Instead an
        /// Application.Idle handler, which the modal loop still raises, waits for the first visible
        /// modal form of type T and runs act once on it. act must close the dialog, for example by
        /// clicking its OK button, or open never returns.
        /// </summary>
        public static void WithDialog<T>(Action open, Action<T> act) where T : Form
        {
            Exception failure = null;
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Checking Modal skips non-modal windows such as the main form or the chooser when
                // T is plain Form.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal);
                // Idle can fire before the dialog exists or is shown; returning keeps the handler
                // waiting for a later Idle.
                if (dialog == null || !dialog.Visible)
                {
                    return;
                }
                // Unsubscribing before act runs keeps later Idle events, raised while act's clicks
                // are handled, from running act a second time.
                Application.Idle -= idle;
                try
                {
                    act(dialog);
                }
                catch (Exception ex)
                {
                    // Closing the dialog ends its modal loop so open returns, and the stored
                    // exception is rethrown on the test's own call path.
                    failure = ex;
                    dialog.Close();
                }
            };
            Application.Idle += idle;
            open();
            // Removes the handler even when no matching dialog appeared, so it cannot fire during
            // a later test.
            Application.Idle -= idle;
            if (failure != null)
            {
                throw failure;
            }
        }

        public static FormMain NewMain()
        {
            // Made directly rather than through MultiMainFormAppContext, so closing it leaves that
            // class's window count untouched.
            FormMain main = new FormMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        public static string[] Row(DataGridView dgv, int row)
        {
            // Convert.ToString turns a null cell value into an empty string, so blank cells
            // compare equal to "".
            return dgv.Rows[row].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray();
        }
    }

    // Small plugin and string table files, written the way the game lays them out.
    static class Files
    {
        /// <summary>
        /// Types, labels and header text are encoded in code page 1252 at one byte per character,
        /// so each four-letter type takes four bytes.
        /// </summary>
        static readonly Encoding W1252 = Encoding.GetEncoding(1252);

        public static string TempDir()
        {
            // A fresh folder for each call keeps one test's files apart from another's.
            string dir = Path.Combine(Path.GetTempPath(), "wfa1-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static byte[] Field(string type, byte[] data, int length = -1)
        {
            // Writes four type bytes, a ushort data length, then the data. The length argument
            // replaces the stored length without changing what is written, so a field can claim 0
            // bytes while carrying more. Example: Field("EDID", Text("IronSword")) is 4 + 2 + 10 =
            // 16 bytes with stored length 10.
            return W1252.GetBytes(type).Concat(BitConverter.GetBytes((ushort)(length < 0 ? data.Length : length))).Concat(data).ToArray();
        }

        public static byte[] Text(string text)
        {
            // Appends the terminating zero byte, and sizes include it: "Old Book" gives 9 bytes.
            return W1252.GetBytes(text + "\0");
        }

        public static byte[] Record(string type, uint formID, bool compressed, params byte[][] fields)
        {
            byte[] data = fields.SelectMany(f => f).ToArray();
            uint flags = 0;
            if (compressed)
            {
                // The compressed body is the uncompressed size as a uint32 followed by the zlib
                // stream, and the header's size counts both.
                data = BitConverter.GetBytes((uint)data.Length).Concat(Ionic.Zlib.ZlibStream.CompressBuffer(data)).ToArray();
                flags = 0x00040000;
            }
            return Header(type, (uint)data.Length, flags, formID).Concat(data).ToArray();
        }

        public static byte[] Group(string label, params byte[][] records)
        {
            byte[] body = records.SelectMany(r => r).ToArray();
            // The stored size includes the 24-byte group header: 4 bytes for GRUP, 4 for the size,
            // 4 label bytes and 12 zero bytes. A label needs four characters to keep that layout.
            return W1252.GetBytes("GRUP").Concat(BitConverter.GetBytes((uint)(body.Length + 24))).Concat(W1252.GetBytes(label))
                .Concat(new byte[12]).Concat(body).ToArray();
        }

        static byte[] Header(string type, uint size, uint flags, uint formID)
        {
            // Makes 24 bytes when type has four characters: type, data size, flags, form ID, then
            // eight zero bytes.
            return W1252.GetBytes(type).Concat(BitConverter.GetBytes(size)).Concat(BitConverter.GetBytes(flags))
                .Concat(BitConverter.GetBytes(formID)).Concat(new byte[8]).ToArray();
        }

        public static string Plugin(string dir, string name, bool localized, params byte[][] groups)
        {
            // HEDR carries a float and eight zero bytes, which is 12 bytes of data or 18 with its
            // field header. CNAM with "tester" adds 4 + 2 + 7 = 13, so the TES4 size is 31.
            byte[] hedr = Field("HEDR", BitConverter.GetBytes(1.7f).Concat(new byte[8]).ToArray());
            byte[] cnam = Field("CNAM", Text("tester"));
            // localized sets bit 0x80 of the TES4 flags, which
            // LocalizedSaveWritesTheIDAndSetsTheBit reads back at byte 8 of the file.
            byte[] tes4 = Header("TES4", (uint)(hedr.Length + cnam.Length), localized ? 0x80u : 0u, 0);
            string file = Path.Combine(dir, name);
            File.WriteAllBytes(file, tes4.Concat(hedr).Concat(cnam).Concat(groups.SelectMany(g => g)).ToArray());
            return file;
        }

        public static string BigDesc = string.Join(" ", Enumerable.Repeat("A long tale of an old book.", 40));

        // TES4, a GRUP with a WEAP (EDID, FULL, DESC) and a GRUP with a compressed BOOK whose DESC
        // follows an XXXX field.
        public static string TestPlugin(string dir, string name, string weaponName = "Iron Sword", string bookDesc = null)
        {
            // DESC is written with field length 0, and the XXXX before it holds its real size
            // including the zero byte.
            byte[] desc = Text(bookDesc ?? BigDesc);
            return Plugin(dir, name, false,
                Group("WEAP", Record("WEAP", 0x00012EB7, false, Field("EDID", Text("IronSword")), Field("FULL", Text(weaponName)), Field("DESC", Text("A plain blade.")))),
                Group("BOOK", Record("BOOK", 0x0001ACB4, true, Field("EDID", Text("OldBook")), Field("FULL", Text("Old Book")),
                    Field("XXXX", BitConverter.GetBytes((uint)desc.Length)), Field("DESC", desc, 0), Field("DATA", new byte[] { 1, 2, 3, 4 }))));
        }

        // Every field of every record, as "FORMID TYPE FIELD bytes".
        public static List<string> Dump(string file)
        {
            TES4esp esp = new TES4esp();
            esp.readESP(file);
            TES4esp.espHEDR head = new TES4esp.espHEDR();
            List<string> lines = new List<string>();
            // head only receives the header through ref. The lines come from the tree of groups
            // and records that getESP returns.
            Walk(esp.getESP(ref head), lines);
            return lines;
        }

        static void Walk(AzazelDev.Collections.Trees.Node<TES4esp.espNode> parent, List<string> lines)
        {
            foreach (var node in parent.Children)
            {
                if (node.Data.RECS != null)
                {
                    foreach (var rec in node.Data.RECS)
                    {
                        // The lines hold no record flags or sizes, so files whose records differ
                        // only in compression compare equal as long as their field bytes match.
                        lines.Add(node.Data.recID.ToString("X8") + " " + W1252.GetString(node.Data.type) + " " + rec.type + " " + BitConverter.ToString(rec.data));
                    }
                }
                // Recurses into every child, so fields of records nested under groups are listed
                // in tree order.
                Walk(node, lines);
            }
        }

        // uint32 count, uint32 data size, (ID, offset) pairs, then the strings.
        public static void Strings(string file, Encoding enc, Dictionary<uint, string> entries)
        {
            // Only a name ending in upper-case .STRINGS stores bare zero-terminated strings. Any
            // other name, such as .DLSTRINGS or .ILSTRINGS, puts a uint32 length before each
            // string.
            bool lengthFirst = !file.EndsWith(".STRINGS");
            MemoryStream data = new MemoryStream();
            List<byte> head = new List<byte>();
            head.AddRange(BitConverter.GetBytes((uint)entries.Count));
            List<byte> directory = new List<byte>();
            foreach (var entry in entries)
            {
                directory.AddRange(BitConverter.GetBytes(entry.Key));
                // Each offset is where the entry starts in the string data, at its length prefix
                // when there is one. Example: in a .DLSTRINGS file "Opis" is 5 bytes, so its entry
                // takes 4 + 5 = 9 bytes and the next offset is 9.
                directory.AddRange(BitConverter.GetBytes((uint)data.Length));
                byte[] text = enc.GetBytes(entry.Value + "\0");
                if (lengthFirst)
                {
                    data.Write(BitConverter.GetBytes((uint)text.Length), 0, 4);
                }
                data.Write(text, 0, text.Length);
            }
            // The data size follows the count, so the header is 8 bytes, followed by 8 directory
            // bytes per entry.
            head.AddRange(BitConverter.GetBytes((uint)data.Length));
            File.WriteAllBytes(file, head.Concat(directory).Concat(data.ToArray()).ToArray());
        }
    }
}
