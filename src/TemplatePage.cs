/*
 * Base for questionnaire pages. It gathers a page's input controls by name, saves and restores
 * their values through a binary stream, and tracks whether they differ from the last saved or
 * loaded state. It also turns a list of template items into tagged text. InitPage must run first:
 * it fills PageControls, which every other method reads, and hooks change events to
 * OnContentChange. GetValues walks Values through GetValue, which can reach other pages via Pages,
 * and expands [[tag]] references with ProcessValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.IO;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace EasyEval
{
    public class TemplatePage : UserControl
    {

        /* FIELDS */

        private Dictionary<string, object> ContentsCache = new Dictionary<string, object>();

        /// <summary>
        /// True when current values differ from the snapshot. It is reset to false after each save
        /// or load and recomputed on every hooked change event.
        /// </summary>
        public bool ContentsChanged;
        /// <summary>
        /// Other pages by key, used by GetValue when an item names a Page. An absent key makes the
        /// lookup throw, which GetValue turns into null.
        /// </summary>
        public Dictionary<string, TemplatePage> Pages;
        /// <summary>
        /// Keyed by control Name, so two collected controls with the same name make
        /// CollectPageControls throw.
        /// </summary>
        public Dictionary<string, Control> PageControls = new Dictionary<string, Control>();
        /// <summary>
        /// Template items that GetValues evaluates in list order, so later items can refer to tags
        /// written by earlier ones.
        /// </summary>
        public List<TemplateValueInfo> Values = new List<TemplateValueInfo>();
        public TemplatePage PrevPage;

        /* CONTROL INITIALIZATION */

        private void CollectPageControls(ICollection controls)
        {
            // Matches the exact runtime type name, so subclasses of these controls are neither
            // collected nor searched. Only GroupBox and TableLayoutPanel are walked into; any
            // other container hides its children.
            foreach (Control control in controls)
            {
                switch (control.GetType().Name)
                {
                    case "Label": //(目前僅取用這兩種類型做為記下的label.text,e.g.PageInformation...而不包括 form的ANS, Name, 年月日...)
                        // On any page other than PageInformation, labels are skipped here, so they
                        // are never saved, cached or compared.
                        if (!(this is PageInformation))
                            continue;                        
                            PageControls.Add(control.Name, control);
                            break;
                    
                    case "TextBox":
                    case "RadioButton":
                    case "CheckBox":
                    case "DateTimePicker":
                    case "ListView":
                        PageControls.Add(control.Name, control);
                        break;

                    case "GroupBox":
                    case "TableLayoutPanel":
                        CollectPageControls(control.Controls);
                        break;
                }
            }
        }


        public void InitPage()
        {
            // Collects before hooking events. It must run only once per page, because a second
            // call re-adds the same names and throws.
            CollectPageControls(Controls);
            
            // ListView and Label controls get no handler, so editing them alone does not recompute
            // ContentsChanged.
            foreach (Control control in PageControls.Values)
            {
                switch (control.GetType().Name)
                {
                    case "TextBox":
                        (control as TextBox).TextChanged += new EventHandler(OnContentChange);
                        break;

                    case "RadioButton":
                        (control as RadioButton).CheckedChanged += new EventHandler(OnContentChange);
                        break;

                    case "CheckBox":
                        (control as CheckBox).CheckStateChanged += new EventHandler(OnContentChange);
                        break;

                    case "DateTimePicker":
                        (control as DateTimePicker).ValueChanged += new EventHandler(OnContentChange);
                        break;
                }
            }

            // Runs after PageControls is filled, so derived pages can look up their controls by
            // name.
            InitializePage();
        }

        //做為Derived page裡的初始化步驟用, 若在constructor則太早
        protected virtual void InitializePage()
        {
        }

        
        public virtual void InitContents(bool child)
        {
        }
           

        private void UpdateContentsCache()
        {
            // Cleared first because Add throws on a key that is already present.
            ContentsCache.Clear();
            foreach (Control control in PageControls.Values)
            {
                switch (control.GetType().Name)
                {
                    case "TextBox":
                        // Text is trimmed here and in OnContentChange alike, so adding or removing
                        // only outer spaces does not count as a change.
                        ContentsCache.Add(control.Name, (control as TextBox).Text.Trim());
                        break;

                    case "RadioButton":
                        ContentsCache.Add(control.Name, (control as RadioButton).Checked);
                        break;

                    case "CheckBox":
                        ContentsCache.Add(control.Name, (control as CheckBox).Checked);
                        break;

                    case "DateTimePicker":
                        ContentsCache.Add(control.Name, (control as DateTimePicker).Value);
                        break;

                    case "ListView":
                        // The ListViewContents object is what OnContentChange later asks, through
                        // Unchanged, whether the list differs.
                        ContentsCache.Add(control.Name, new ListViewContents(control as ListView));
                        break;
                }
            }
        }

        /* Read/Write Contents */

        public void Serialize(Stream stream)
        {
            BinaryFormatter bFormat = new BinaryFormatter();

            // The count comes first so Deserialize knows how many name, type and value triples
            // follow. Entries are written in the dictionary's enumeration order.
            bFormat.Serialize(stream, PageControls.Count);

            foreach (Control control in PageControls.Values)
            {
                string type = control.GetType().Name;

                // Name and type are written as byte arrays from Encoder.EncodeString; Deserialize
                // turns them back with DecodeString.
                bFormat.Serialize(stream, Encoder.EncodeString(control.Name));
                bFormat.Serialize(stream, Encoder.EncodeString(type));

                switch (type)
                {
                    case "Label":
                        bFormat.Serialize(stream, Encoder.EncodeString((control as Label).Text.Trim()));
                        break;

                    case "TextBox":
                        bFormat.Serialize(stream, Encoder.EncodeString((control as TextBox).Text.Trim()));
                        break;

                    case "RadioButton":
                        bFormat.Serialize(stream, (control as RadioButton).Checked);
                        break;

                    case "CheckBox":
                        bFormat.Serialize(stream, (control as CheckBox).Checked);
                        break;

                    case "DateTimePicker":
                        bFormat.Serialize(stream, (control as DateTimePicker).Value);
                        break;

                    case "ListView":
                        ListViewContents.Serialize(stream, control as ListView);
                        break;
                }
            }

            // Refreshing the snapshot after writing makes the saved state the new baseline for
            // ContentsChanged.
            UpdateContentsCache();
            
            ContentsChanged = false;
        }

        public void Deserialize(Stream stream)
        {
            BinaryFormatter bFormat = new BinaryFormatter();
            bFormat.Binder = new SavedValueBinder();

            // Reading must mirror Serialize exactly: a count, then for each entry a name, a type
            // name and one value whose shape depends on the type.
            int count = (int)bFormat.Deserialize(stream);

            for (int i = 0; i < count; i++)
            {
                // If a saved name is not in PageControls, the indexer throws KeyNotFoundException
                // and the load ends partway.
                string name = Encoder.DecodeString(bFormat.Deserialize(stream) as byte[]);
                string type = Encoder.DecodeString(bFormat.Deserialize(stream) as byte[]);

                switch (type)
                {
                    case "Label":
                        (PageControls[name] as Label).Text = Encoder.DecodeString(bFormat.Deserialize(stream) as byte[]);
                        break;

                    case "TextBox":
                        (PageControls[name] as TextBox).Text = Encoder.DecodeString(bFormat.Deserialize(stream) as byte[]);
                        break;

                    case "RadioButton":
                        (PageControls[name] as RadioButton).Checked = (bool)bFormat.Deserialize(stream);
                        break;

                    case "CheckBox":
                        (PageControls[name] as CheckBox).Checked = (bool)bFormat.Deserialize(stream);
                        break;

                    case "DateTimePicker":
                        (PageControls[name] as DateTimePicker).Value = (DateTime)bFormat.Deserialize(stream);
                        break;

                    case "ListView":
                        ListViewContents.Deserialize(stream, PageControls[name] as ListView);
                        break;
                }
            }

            // Setting values above fires OnContentChange on hooked controls against the old
            // snapshot. The refresh and reset here replace whatever those calls left in
            // ContentsChanged.
            UpdateContentsCache();

            ContentsChanged = false;
        }

        // Only the simple value types written by Serialize may be read back
        private sealed class SavedValueBinder : SerializationBinder
        {
            /// <summary>
            /// Returning null lets the formatter resolve the type in its usual way. Any type other
            /// than the four listed mscorlib types raises SerializationException, which stops
            /// Deserialize.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (assemblyName != null && assemblyName.StartsWith("mscorlib") &&
                    (typeName == "System.Int32" || typeName == "System.Boolean" ||
                     typeName == "System.DateTime" || typeName == "System.Byte[]"))
                    return null;

                throw new SerializationException("Unexpected type in saved contents: " + typeName);
            }
        }

        public void OnContentChange(object sender, EventArgs e)
        {
            // The derived hook runs before the comparison, so any control changes it makes are
            // included in the check below.
            PageContentChanged(sender, e);

            // An empty snapshot means nothing has been saved or loaded yet, so any edit marks the
            // page changed.
            if (ContentsCache.Count == 0)
            {
                ContentsChanged = true;
            }

            else
            {
                bool unchanged;
                
                // If the CONTENTS have NOT changed, content changed = FALSE
                foreach (Control control in PageControls.Values)
                {
                    // Each control is compared with its snapshot, and the first difference sets
                    // the flag and stops. Types with no case here, such as Label, count as
                    // unchanged. If nothing differs the flag returns to false, so checking and
                    // then unchecking a box leaves the page unchanged.
                    unchanged = true;

                    switch (control.GetType().Name)
                    {
                        case "TextBox":
                            unchanged = (ContentsCache[control.Name] as String) == (control as TextBox).Text.Trim();
                            break;

                        case "RadioButton":
                            unchanged = (bool)(ContentsCache[control.Name]) == (control as RadioButton).Checked;
                            break;

                        case "CheckBox":
                            unchanged = (bool)(ContentsCache[control.Name]) == (control as CheckBox).Checked;
                            break;

                        case "DateTimePicker":
                            unchanged = ((DateTime)ContentsCache[control.Name]).Equals((control as DateTimePicker).Value);
                            break;

                        case "ListView":
                            unchanged = ((ListViewContents)ContentsCache[control.Name]).Unchanged(control as ListView);
                            break;
                    }

                    if (unchanged == false)
                    {
                        ContentsChanged = true;
                        return;
                    }
                }

                ContentsChanged = false;
            }
        }


        /* DERIVED CLASS OVERRIDES */

        //EVENT raised by PanelPageContainer to define what to do after a TemplatePage triggers an EVENT
        protected virtual void PageContentChanged(object sender, EventArgs e)
        {
        }


        /* CONTENTS FUNCTIONS */

        public virtual void ResetToDefaultState()
        {
            // Each reset fires the hooked change events, so ContentsChanged is recomputed against
            // the snapshot as controls are cleared.
            foreach (Control control in PageControls.Values)
            {
                switch (control.GetType().Name)
                {
                    case "TextBox":
                        (control as TextBox).Text = "";
                        break;

                    case "RadioButton":
                        (control as RadioButton).Checked = false;
                        break;

                    case "CheckBox":
                        (control as CheckBox).Checked = false;
                        break;

                    case "DateTimePicker":
                        (control as DateTimePicker).Value = DateTime.Parse("1/1/2000");
                        break;

                    case "ListView":
                        (control as ListView).Items.Clear();
                        break;
                }
            }

            // The hook gets null sender and args here, so overrides of PageContentChanged must not
            // rely on either.
            PageContentChanged(null, null);
        }

        private string GetControlValue(Control control, bool lowerCaseFirstLetter)
        {
            string value = "";

            // Only TextBox, Label, CheckBox and RadioButton yield text; any other control gives an
            // empty string.
            switch (control.GetType().Name)
            {
                case "TextBox":
                    value = (control as TextBox).Text.Trim(); break;

                case "Label":
                    value = (control as Label).Text.Trim(); break;

                case "CheckBox":
                case "RadioButton":
                    value = (control as ButtonBase).Text.Trim(); break;
            }

            // Lowers just the first character, e.g. "Restlessness" becomes "restlessness". An
            // empty value makes Substring throw, which inside GetValue ends as null.
            return (lowerCaseFirstLetter)
                ? value.Substring(0, 1).ToLower() + value.Substring(1, value.Length - 1)
                : value;
        }

        /// <summary>
        /// Evaluates one template item with three outcomes: null when a required value is missing
        /// or a lookup fails, "" when the item is hidden or has nothing to show, and otherwise its
        /// text. Visibility is tested first, then a nested List, then a literal Value when there is
        /// no Name, and last the named control. Tags of nested items are written into values along
        /// the way.
        /// </summary>
        protected string GetValue(TemplateValueInfo value, ref Dictionary<string, string> values)
        {

            try
            {
                //檢查是否符合條件顯示值. e.g. Visibility = checkBox1,!checkBox2
                //控制項： CheckBox, RadioButton, TextBox   
                if (value.Visibility != null)
                {
                    bool visibility = true;
                    char[] splitter = { ',' };
                    // Every term must pass, since the loop returns "" as soon as one fails. The
                    // accumulated flag is still true when each term starts, so "!" negates only
                    // that term. For checkBox1,!checkBox2 with only checkBox1 checked, the second
                    // term gives false, negated to true, and the item shows.
                    string[] controlValues = value.Visibility.Split(splitter, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string controlValue in controlValues)
                    {
                        bool NOT = false;
                        string nameAndFunction = controlValue;

                        if (nameAndFunction.StartsWith("!"))
                        {
                            NOT = true;
                            nameAndFunction = nameAndFunction.Remove(0, 1);
                        }

                        // Visibility names are looked up on this page even when the item names
                        // another Page. An unknown name makes the whole item null.
                        if (!PageControls.ContainsKey(nameAndFunction))
                            return null;


                        Control control = PageControls[nameAndFunction];

                        //被隱藏的Control則忽略， 除了 checkBoxChild (這是為了某些原本要求不顯示TEMPLATE訊息， 但仍然需要做為顯示條件的訊息)
                        if (control.Enabled == false && control.Name != "checkBoxChild")
                            return "";

                        // Types not listed here, such as Label, leave the flag as it is. Such a
                        // term always passes, or always fails when negated.
                        switch (control.GetType().Name)
                        {
                            case "CheckBox":
                                visibility &= (control as CheckBox).Checked; break;

                            case "RadioButton":
                                visibility &= (control as RadioButton).Checked; break;

                            case "TextBox":
                                visibility &= (control as TextBox).Text != ""; break;

                        }

                        if (NOT == true) visibility = !visibility;

                        if (visibility == false) return "";
                    }

                }

                //NESTED
                if (value.List.Count > 0)
                {
                    //Special Case
                    //當這個 Item 應該要出現， 但他的內容是空的
                    //e.g. [01, 09向護理站詢問 [, 09E EP給予[, 04E 出院衛教[] 
                    bool valueVisible = false;

                    List<string> list = new List<string>();

                    foreach (TemplateValueInfo subValue in value.List)
                    {
                        // Each sub-item is evaluated by the page it names, so that page's
                        // PageControls and Pages apply to it and to its own sub-items.
                        TemplatePage page = this;
                        if (subValue.Page != null)
                            page = Pages[subValue.Page];

                        // valueVisible is set when any named sub-item's control is enabled. Only
                        // then does an empty NonEmpty list count as missing.
                        if (subValue.Name != null)
                        {
                            if (page.PageControls[subValue.Name].Enabled == true)
                                valueVisible = true;
                        }

                        // A null from any sub-item makes the whole nested item null; empty results
                        // are simply dropped.
                        string sub = page.GetValue(subValue, ref values);

                        if (sub == null)
                            return null;

                        if (sub != "")
                        {
                            list.Add(sub);
                            // Tagged sub-items go into values at once, expanded by ProcessValue. A
                            // tag already present makes Add throw, and the catch turns that into
                            // null.
                            if (subValue.Tag != null)
                                values.Add(subValue.Tag, ProcessValue(sub, values));
                        }
                    }

                    string list_val = "";
                    // Joins the kept parts. With CommaSeparated and AndLastValue, "talking",
                    // "walking", "swaying" becomes "talking, walking and swaying". With
                    // CommaSeparated alone every separator is ", ", and without it the parts run
                    // together.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0 && value.CommaSeparated == true)
                        {
                            // e.g. 說話， 走路， 和搖擺  (AndLastValue 和 CommaSeparated)
                            list_val += (value.AndLastValue == true && i == list.Count - 1) ? " and " : ", ";
                        }

                        list_val += list[i];
                    }

                    // An empty result counts as missing only when NonEmpty is set and at least one
                    // named sub-item's control is enabled; otherwise it stays "".
                    if (list_val == "" && value.NonEmpty == true)
                    {
                        if (valueVisible == true)
                            return null;
                    }

                    if (list_val != "")
                    {
                        list_val = (value.Prefix != null ? value.Prefix : "")
                                    + list_val
                                    + (value.Suffix != null ? value.Suffix : "");
                    }
                    return list_val;

                }

                if (value.Name == null)
                {
                    // A literal item gets no prefix or suffix, and a null Value here reads as a
                    // missing value to callers.
                    return value.Value;
                }

                else
                {
                    TemplatePage page = this;
                    if (value.Page != null)
                        page = Pages[value.Page];

                    if (!page.PageControls.ContainsKey(value.Name))
                        return null;

                    Control control = page.PageControls[value.Name];

                    //被隱藏的Control則忽略， 除了 checkBoxChild (這是為了某些原本要求不顯示TEMPLATE訊息， 但仍然需要做為顯示條件的訊息)
                    if (control.Enabled == false && control.Name != "checkBoxChild")
                        return "";

                    string eval = "";
                    bool notEmpty = (value.NonEmpty == true);

                    switch (control.GetType().Name)
                    {
                        case "TextBox":
                        case "Label":
                        case "CheckBox":
                        case "RadioButton":

                            // An unchecked CheckBox or RadioButton clears notEmpty and leaves eval
                            // empty. An unticked box therefore gives "" rather than null, even
                            // when the item is NonEmpty.
                            if ((control.GetType().Name == "CheckBox" && !(control as CheckBox).Checked) ||
                                (control.GetType().Name == "RadioButton" && !(control as RadioButton).Checked))
                            {
                                notEmpty = false;
                                break;
                            }

                            //value.value 有值則代表這個control是特地要被加入 template的控制項目， 而非純粹判斷是否可視而已
                            if (value.Value != null)
                            {
                                eval += value.Value;
                            }

                            // value.control 有值的言尤事抽出他要的value
                            //     if radiobutton.checked = true, 則取出<這值>， 
                            else if (value.Control != null)
                            {
                                // value.Control is looked up on the page that value.Page names.
                                eval += GetControlValue(page.PageControls[value.Control], value.LowerCaseFirstLetter);
                            }

                            //沒明確指出要要取哪個元件的值 則使用目前的元件值
                            else
                            {
                                eval += GetControlValue(control, value.LowerCaseFirstLetter);
                            }

                            if (eval != "")
                                eval = (value.Prefix != null ? value.Prefix : "")
                                        + eval
                                        + (value.Suffix != null ? value.Suffix : "");

                            break;

                        // A date always produces text, so a DateTimePicker item is always wrapped
                        // and NonEmpty can never make it null.
                        case "DateTimePicker":
                            //eg: eval = " 1/1/2006 "           
                            eval += (control as DateTimePicker).Value.ToShortDateString();

                            //eg: eval += " 14:00"
                            if (!value.DateOnly)
                                eval += " " + (control as DateTimePicker).Value.ToShortTimeString();

                            if (eval != "")
                                eval = (value.Prefix != null ? value.Prefix : "")
                                        + eval
                                        + (value.Suffix != null ? value.Suffix : "");
                            break;
                        case "ListView":
                            ListView lv = control as ListView;

                            if (lv.Items.Count > 0)
                            {
                                // An empty list gives "". Otherwise the RTF from
                                // ListViewContents.RenderToRTF gets the suffix first, then the
                                // prefix.
                                eval += ListViewContents.RenderToRTF(lv) + (value.Suffix != null ? value.Suffix : "");

                                if (value.Prefix != null)
                                {
                                    eval = value.Prefix + eval;
                                }
                            }

                            break;
                    }

                    // NonEmpty turns an empty result into null, e.g. a required TextBox left
                    // blank.
                    if (eval == "" && notEmpty == true)
                        return null;

                    return eval;
                }
            }
            catch (Exception)
            {
                // Any exception during evaluation, such as a missing page or control or a
                // duplicate tag, is reported as a missing value rather than raised.
                return null;
            }
        }

        /// <summary>
        /// Replaces each [[id]] with values[id]. Splitting on both markers leaves ids at odd
        /// positions: "Age [[age]] years" with age = 40 splits into "Age ", "age", " years" and
        /// gives "Age 40 years". Unknown ids become a visible missing-value marker.
        /// </summary>
        protected string ProcessValue(string value, Dictionary<string, string> values)
        {
            string[] splitter = { "[[", "]]" };
            string[] valueIds = value.Split(splitter, StringSplitOptions.None);

            string processed = valueIds[0];

            // The step of two pairs each id with the text after it. If the text ends inside an
            // unclosed marker, the loop never starts and the tail is dropped: "x [[y" returns "x
            // ".
            for (int i = 1; i < valueIds.Length - 1; i += 2)
            {
                string valueId = valueIds[i];
                processed += (values.ContainsKey(valueId)
                    ? values[valueId]
                    : "[[missing value = " + valueId + "]]")
                    + valueIds[i + 1];
            }

            return processed;
        }

        /// <summary>
        /// Evaluates every item in Values into values, keyed by Tag. It returns false if any item
        /// came back null, but the remaining items are still evaluated. A null Tag makes the
        /// ContainsKey check throw, since nothing here catches it.
        /// </summary>
        public virtual bool GetValues(ref Dictionary<string, string> values)
        {
            bool validEvaluation = true;


            //iteration 整個EasyEval 都是 TemplateValueInfo, 而不包括 ListView類型的TEMPLATEvalueInfo 
            //假如相同的tag 又執行了一次， 就會發生exception

            foreach (TemplateValueInfo value in Values)
            {

                string eval = GetValue(value, ref values);

                //檢查這個資訊有沒有必要出現

                if (eval == null)
                { //代表沒填必要的資訊			
                    validEvaluation = false;
                }

                //如果可以出現，在檢查這個值有無值了 (有些可能相同tag一次以上，當只看這個值是否為空會出現exception)
                //這個只有在 ListView裡有出現過 
                else if (!values.ContainsKey(value.Tag))
                {
                    // The first use of a tag stores its text after expanding [[id]] references
                    // against tags already present.
                    values.Add(value.Tag, ProcessValue(eval, values));
                }

                else
                {
                    // A repeated tag appends only when the stored text is empty or the item's List
                    // is not null. The new text is joined with ", " or a space and is not expanded
                    // by ProcessValue. Otherwise the first stored value is kept.
                    string previous = values[value.Tag];
                    //不記之前 這個key內容
                    //記法： 先出現之前的記法
                    if (previous == "" || value.List != null)
                    {

                        if (eval != "" && previous != "")
                        {
                            previous += (value.CommaSeparated == true) ? ", " : " ";
                        }
                        values[value.Tag] = previous + eval;
                    }
                }
            }

            return validEvaluation;
        }

    }
}
