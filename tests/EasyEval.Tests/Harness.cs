using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EasyEval.Tests
{
    /// <summary>
    /// Starts the main form as the program does, from the folder that holds Compiler.xml, and
    /// reaches its private members by name.
    /// </summary>
    static class Harness
    {
        public static EasyEval Start()
        {
            // A missing Compiler.xml or a left Config.xml would answer with a message box.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Assert.True(File.Exists("Compiler.xml"));
            Assert.False(File.Exists("Config.xml"));
            EasyEval form = new EasyEval();
            Call(form, "EasyEval_Load", form, EventArgs.Empty);
            return form;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static Dictionary<string, TemplatePage> Pages(EasyEval form)
        {
            return Get<Dictionary<string, TemplatePage>>(form, "TemplatePages");
        }

        // As a click does: under Mono, setting Checked raises no CheckStateChanged.
        public static void Tick(TemplatePage page, string name, bool on)
        {
            ((CheckBox)page.PageControls[name]).CheckState = on ? CheckState.Checked : CheckState.Unchecked;
        }
    }
}
