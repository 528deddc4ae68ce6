/*
 * Keeps the application's saved settings, its template definitions and an encoded license record.
 * EEConfig.Load deserializes Config.xml, turns SecurityHash back into an EESecurity and checks its
 * timestamps, then reads the template page list from Compiler.xml and drops recent-file entries
 * whose files no longer exist. Save re-encodes Security into SecurityHash just before writing,
 * because Security itself is not written to the XML. TemplatePageInfo and TemplateValueInfo are
 * plain data filled by XmlSerializer, and values can nest through TemplateValueInfo.List.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace EasyEval
{
    [Serializable]
    public class TemplateValueInfo
    {
        public string Tag;
        public string Name;
        public string Prefix;
        public bool LowerCaseFirstLetter;
        public string Control;
        public string Page;
        public string Value;
        public string Suffix;
        public bool NonEmpty;
        public string Visibility;
        public List<TemplateValueInfo> List;
        public bool AndLastValue;
        /// <summary>
        /// These two start as true, so an element left out of Compiler.xml leaves the flag true
        /// after deserialization.
        /// </summary>
        public bool DateOnly = true;
        public bool CommaSeparated = true;
    }

    [Serializable]
    public class TemplatePageInfo
    {
        public string NodeName;
        public string Category;
        public string PageType;
        public List<TemplateValueInfo> Values = new List<TemplateValueInfo>();
    }

    public class EESecurity
    {
        public int Licenses;
        public DateTime LastLicense;
        public DateTime Timestamp;

        public EESecurity()
        {
            Licenses = 0;
            // Starts 1000 days in the past.
            LastLicense = DateTime.Now - TimeSpan.FromDays(1000);
            Timestamp = DateTime.Now;
        }

        /// <summary>
        /// Draws from 0..34 when numbers is set, otherwise from 0..24. Values 0..24 map to 'A'..'Y'
        /// and 25..34 map to '0'..'9', so r = 27 gives '2'.
        /// </summary>
        private char RandomChar(Random rand, bool numbers)
        {
            int r = rand.Next(numbers ? (10 + 25) : 25);
            if (r < 25)
            {
                return Convert.ToChar((short)'A' + r);
            }
            return Convert.ToChar((short)'0' + (r - 25));
        }

        /// <summary>
        /// A Timestamp later than the current clock resets Licenses to zero and sets the stamp to
        /// now.
        /// </summary>
        public void Validate()
        {
            if (Timestamp > DateTime.Now)
            {
                MessageBox.Show("Failed to decode the application security information.", "Application configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Licenses = 0;
                Timestamp = DateTime.Now;
            }
        }

        /// <summary>
        /// Builds the record as 17 filler characters, then Licenses + 137 in decimal, then 11
        /// filler and one letter, then LastLicense as a binary ulong. After that come 13 filler and
        /// one letter, then Timestamp the same way, then 19 filler. Deserialize depends on these
        /// exact counts. The single letters are needed because filler can end in a digit, and
        /// Deserialize needs a non-digit to find where each date starts.
        /// </summary>
        public string Serialize()
        {
            Random rand = new Random(DateTime.Now.Millisecond);
            Timestamp = DateTime.Now;
            string r = "";

            int len = 17;
            for (int i = 0; i < len; i++)
            {
                r += RandomChar(rand, true);
            }
            // With Licenses = 3 this appends "140".
            r += (Licenses + 137);

            len = 11;
            for (int i = 0; i < len; i++)
            {
                r += RandomChar(rand, true);
            }
            r += RandomChar(rand, false);
            r += (ulong)LastLicense.ToBinary();

            len = 13;
            for (int i = 0; i < len; i++)
            {
                r += RandomChar(rand, true);
            }
            r += RandomChar(rand, false);
            r += (ulong)Timestamp.ToBinary();

            len = 19;
            for (int i = 0; i < len; i++)
            {
                r += RandomChar(rand, true);
            }
            return r;
        }

        /// <summary>
        /// Parses the record from its end, using the same fixed filler counts that Serialize
        /// writes. Any exception returns null, including a too-short string, a missing number or a
        /// null source.
        /// </summary>
        public static EESecurity Deserialize(string source)
        {
            EESecurity r = new EESecurity();
            try
            {
                string t = source.Substring(0, source.Length - 19);
                int i = t.Length - 1;
                // Walks back over the Timestamp digits, so i stops on the letter before them.
                for (; char.IsDigit(t[i]); i--) ;
                // The cast to long undoes the ulong cast in Serialize, so negative ToBinary values
                // come back unchanged.
                r.Timestamp = DateTime.FromBinary((long)ulong.Parse(t.Substring(i + 1)));

                // Cuts off the letter and the 13 filler before it, then moves i to the last digit
                // of LastLicense.
                t = t.Substring(0, i - 13);
                i -= 13 + 1;
                for (; char.IsDigit(t[i]); i--) ;
                r.LastLicense = DateTime.FromBinary((long)ulong.Parse(t.Substring(i + 1)));

                // Cuts off the letter and the 11 filler. What remains is 17 filler followed by the
                // license digits.
                t = t.Substring(0, i - 11);
                r.Licenses = int.Parse(t.Substring(17)) - 137;
            }
            catch
            {
                r = null;
            }
            return r;
        }
    }

    [Serializable]
    public class EEConfig
    {
        private const string ConfigFileName = "Config.xml";
        private const string CompilerFileName = "Compiler.xml";
        /// <summary>
        /// Comes from Compiler.xml, not Config.xml.
        /// </summary>
        [XmlIgnore]
        public List<TemplatePageInfo> TemplatePages;
        [XmlIgnore]
        public EESecurity Security = new EESecurity();
        public string SecurityHash;
        public List<string> Recent = new List<string>();

        [XmlInclude(typeof(TemplatePageInfo))]
        protected void LoadCompilerConfig()
        {
            bool exitApp = false;
            Stream stream = null;
            try
            {
                stream = File.Open(CompilerFileName, FileMode.Open, FileAccess.Read);
                XmlSerializer x = new XmlSerializer(typeof(List<TemplatePageInfo>));
                TemplatePages = x.Deserialize(stream) as List<TemplatePageInfo>;
            }
            catch (Exception e)
            {
                MessageBox.Show("An exception occured while reading the template compiler data: " + e.Message, "Internal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                exitApp = true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            if (exitApp) Application.Exit();
        }

        public static EEConfig Load()
        {
            EEConfig r = new EEConfig();
            // With no settings file, the defaults and a freshly built EESecurity are kept.
            if (!File.Exists(ConfigFileName))
            {
                r.LoadCompilerConfig();
                return r;
            }

            Stream stream = null;
            XmlSerializer x;
            try
            {
                // Exceptions here are not caught. The finally block closes the stream, and the
                // exception goes on to the caller.
                stream = File.Open(ConfigFileName, FileMode.Open);
                x = new XmlSerializer(typeof(EEConfig));
                r = x.Deserialize(stream) as EEConfig;
                // Without a hash, Security keeps the instance built with the object, whose
                // Timestamp is the moment of loading.
                if (r.SecurityHash != null)
                {
                    r.Security = EESecurity.Deserialize(r.SecurityHash);
                    if (r.Security == null)
                    {
                        MessageBox.Show("Failed to decode the application security information.", "Application configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        r.Security = new EESecurity();
                    }
                    else
                    {
                        r.Security.Validate();
                    }
                }
                FileInfo fi = new FileInfo(ConfigFileName);
                // A settings file created after the last saved Timestamp, for example one replaced
                // by a copy, resets the license record.
                if (fi.CreationTime > r.Security.Timestamp)
                {
                    MessageBox.Show("Failed to decode the application security information.", "Application configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    r.Security = new EESecurity();
                }

                r.LoadCompilerConfig();
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            // Keeps only entries whose files still exist, in their original order.
            List<string> nrecent = new List<string>();
            foreach (var r2 in r.Recent)
            {
                if (File.Exists(r2))
                {
                    nrecent.Add(r2);
                }
            }
            r.Recent = nrecent;
            return r;
        }

        [XmlInclude(typeof(TemplatePageInfo))]
        public void Save()
        {
            Stream stream = null;
            try
            {
                // FileMode.Create truncates any existing file.
                stream = File.Open(ConfigFileName, FileMode.Create);
                XmlSerializer x = new XmlSerializer(typeof(EEConfig));
                // Encoding here also refreshes Timestamp. Only the SecurityHash string carries the
                // license record into the file.
                SecurityHash = Security.Serialize();
                x.Serialize(stream, this);
            }
            catch (Exception e)
            {
                MessageBox.Show("An exception occured while writing the application settings file: " + e.Message, "Internal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Keeps a most-recent-first list of at most 10 entries. A file already listed moves to the
        /// front and the count stays the same. A new eleventh entry pushes the oldest off the end.
        /// </summary>
        public void AddRecent(string file)
        {
            if (Recent.Contains(file))
            {
                Recent.Remove(file);
                Recent.Insert(0, file);
            }
            else
            {
                Recent.Insert(0, file);
                if (Recent.Count > 10)
                {
                    Recent.RemoveRange(10, Recent.Count - 10);
                }
            }
        }
    }
}
