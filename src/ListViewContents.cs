/*
 * Captures a ListView's cell texts three ways: a snapshot in the constructor that Unchanged
 * compares with the live control, a Serialize/Deserialize pair that writes and reads counts and
 * cell bytes in one fixed order, and an RTF rendering. The two static methods must stay mirror
 * images, because the reader takes objects strictly in the order the writer emitted them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace EasyEval
{
    /// <summary>
    /// The item texts of a ListView: a snapshot for change tracking, and their form in the
    /// template file (the item count, then for each item its cell count and the cell texts as
    /// Encoder byte arrays).
    /// </summary>
    public class ListViewContents
    {
        /// <summary>
        /// One string array per row, with the subitem texts in column order; only the constructor
        /// fills it.
        /// </summary>
        private List<string[]> Items = new List<string[]>();

        public ListViewContents(ListView listView)
        {
            foreach (ListViewItem item in listView.Items)
            {
                // SubItems holds the item's own text as its first entry, so cells[0] is the first
                // column.
                string[] cells = new string[item.SubItems.Count];
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = item.SubItems[i].Text;
                }
                Items.Add(cells);
            }
        }

        /// <summary>
        /// Row count, cell count and each text must all match. For example, a snapshot of one row
        /// "A","B" against a live row "A","C" passes both counts and j = 0, then fails at j = 1.
        /// </summary>
        public bool Unchanged(ListView listView)
        {
            if (listView.Items.Count != Items.Count)
            {
                return false;
            }
            for (int i = 0; i < Items.Count; i++)
            {
                ListViewItem item = listView.Items[i];
                if (item.SubItems.Count != Items[i].Length)
                {
                    return false;
                }
                for (int j = 0; j < Items[i].Length; j++)
                {
                    if (item.SubItems[j].Text != Items[i][j])
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static void Serialize(Stream stream, ListView listView)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The row count goes first so that Deserialize knows how many rows to read.
            formatter.Serialize(stream, listView.Items.Count);
            foreach (ListViewItem item in listView.Items)
            {
                formatter.Serialize(stream, item.SubItems.Count);
                foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
                {
                    formatter.Serialize(stream, Encoder.EncodeString(subItem.Text));
                }
            }
        }

        public static void Deserialize(Stream stream, ListView listView)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder is installed before the first read, so even the counts pass its type
            // check.
            formatter.Binder = new CountBinder();
            // Old rows are dropped first, so the view ends up with only the stream's rows.
            listView.Items.Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                int cells = (int)formatter.Deserialize(stream);
                // The first cell read becomes the item's own text. The loop from j = 1 then adds
                // the remaining cells - 1 texts as subitems, in the order Serialize wrote them.
                ListViewItem item = new ListViewItem(Encoder.DecodeString(formatter.Deserialize(stream) as byte[]));
                for (int j = 1; j < cells; j++)
                {
                    item.SubItems.Add(Encoder.DecodeString(formatter.Deserialize(stream) as byte[]));
                }
                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// The items as RTF text: a paragraph a row, its cells split by tabs.
        /// </summary>
        public static string RenderToRTF(ListView listView)
        {
            string rtf = "";
            foreach (ListViewItem item in listView.Items)
            {
                for (int i = 0; i < item.SubItems.Count; i++)
                {
                    // A row "A","B" appends "A\tab B", then "\par ".
                    rtf += ((i > 0) ? "\\tab " : "") + item.SubItems[i].Text;
                }
                rtf += "\\par ";
            }
            return rtf;
        }

        // Only the Int32 counts and the byte arrays that Serialize writes may be read back
        private sealed class CountBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Returning null leaves binding to the formatter's default. Any other type ends
                // the read with a SerializationException.
                if (assemblyName != null && assemblyName.StartsWith("mscorlib") &&
                    (typeName == "System.Int32" || typeName == "System.Byte[]"))
                    return null;

                throw new SerializationException("Unexpected type in list contents: " + typeName);
            }
        }
    }
}
