using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace aFrameEdit.Tests
{
    // Drives the real MainForm the way a user does: shown window, clicks, list picks.
    public class FormDriver
    {
        protected MainForm form;

        [SetUp]
        public void OpenMainForm()
        {
            form = new MainForm();
            form.Show();
        }

        [TearDown]
        public void CloseMainForm()
        {
            form.Dispose();
        }

        protected static T Get<T>(object owner, string name)
        {
            FieldInfo info = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            return (T)info.GetValue(owner);
        }

        protected static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        protected T Get<T>(string name)
        {
            return Get<T>(form, name);
        }
    }
}
