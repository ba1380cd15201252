using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lordetec.Tests
{
    /// <summary>
    /// Each test gets fresh copies of the shipped unit files (unit 0: address 1, firmware 3.1;
    /// unit 1: address 2, firmware 2.7) on a new unit stand-in, with COM1 pointed at it,
    /// default settings and no stored registry values.
    /// </summary>
    public abstract class BusFixture
    {
        protected string[] units = new string[2];

        protected BusFixture()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            constants.bActiveLanguage = stLanguages.CULTURE_CZ;
            constants.bRefreshTime = constants.MIN_REFRESH_TIME;
            constants.szCurrency = "Kč";
            foreach (string szName in Application.UserAppDataRegistry.GetValueNames())
            {
                Application.UserAppDataRegistry.DeleteValue(szName);
            }

            string szDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(szDir);
            for (int i = 0; i < units.Length; i++)
            {
                units[i] = Path.Combine(szDir, "unit" + (i + 1) + ".hex");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "unit" + (i + 1) + ".hex"), units[i]);
            }
            Environment.SetEnvironmentVariable("COMBASE_COM1", "127.0.0.1:" + UnitStandIn.Bus.Start(0, units));
        }

        protected byte[] Memory(int iUnit)
        {
            return UnitStandIn.Bus.Load(units[iUnit]);
        }

        protected byte[] Memory(int iUnit, int iAddress, int iCount)
        {
            byte[] baPart = new byte[iCount];
            Array.Copy(Memory(iUnit), iAddress, baPart, 0, iCount);
            return baPart;
        }

        protected void Poke(int iUnit, int iAddress, params byte[] baBytes)
        {
            byte[] baMemory = Memory(iUnit);
            Array.Copy(baBytes, 0, baMemory, iAddress, baBytes.Length);
            UnitStandIn.Bus.Save(units[iUnit], baMemory);
        }

        /// <summary>
        /// A private field of the object or of its base classes.
        /// </summary>
        protected static T Get<T>(object o, string szName)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo field = t.GetField(szName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(o);
                }
            }
        }

        /// <summary>
        /// Calls a private method of the object or of its base classes.
        /// </summary>
        protected static object Call(object o, string szName, params object[] args)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(szName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (method != null)
                {
                    return method.Invoke(o, args);
                }
            }
        }

        /// <summary>
        /// Raises a click handler such as "btnSave_Click".
        /// </summary>
        protected static void Click(object o, string szHandler)
        {
            Call(o, szHandler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the action; each step answers, in order, the next modal window (a dialog or a
        /// message box) that opens during it. A step runs from the message loop, so it may open
        /// the window that the next step answers; a window beyond the steps is closed, and any
        /// window still open after 30 s.
        /// </summary>
        protected static void Answering(Action action, params Action<Form>[] steps)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
            List<Form> answered = new List<Form>();
            Exception failure = null;
            int iTicks = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
                if (top == null || !top.Modal)
                {
                    return;
                }
                if (++iTicks > 300 || (queue.Count == 0 && !answered.Contains(top)))
                {
                    top.Close();
                    return;
                }
                if (answered.Contains(top))
                {
                    return;
                }
                answered.Add(top);
                Action<Form> step = queue.Dequeue();
                top.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        step(top);
                    }
                    catch (Exception e)
                    {
                        failure = failure ?? e;
                        top.Close();
                    }
                });
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            Assert.Null(failure);
            Assert.Empty(queue);
        }

        /// <summary>
        /// Pumps the window messages until the condition holds (at most 20 s).
        /// </summary>
        protected static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }
    }
}
