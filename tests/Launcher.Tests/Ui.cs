/*
 * Test helpers that share one set of process-wide state: a background thread closes message boxes
 * and records their texts in Boxes, reflection helpers reach the form's private fields, methods
 * and handlers, and PumpUntil runs the message loop until a condition holds. Client creates a
 * fresh client folder and points VarSys and the current directory at it. All tests use these
 * helpers, so they depend on running one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Launcher.Tests
{
    // Drives the launcher's form as a person would: pumps its messages, presses OK on its message boxes
    // (keeping their texts) and calls its private handlers as the designer wires them.
    internal static class Ui
    {
        /// <summary>
        /// Written by the watcher thread and drained by tests. Every access locks the list.
        /// </summary>
        public static readonly List<string> Boxes = new List<string>();
        static readonly string Clients = Path.Combine(Path.GetTempPath(), "launcher-tests");

        static Ui()
        {
            // Runs once per test run and removes client folders left by earlier runs.
            if (Directory.Exists(Clients)) Directory.Delete(Clients, true);
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(50);
                    try
                    {
                        // Every 50 ms, each visible form whose type is named MessageBoxForm has
                        // its text recorded. It is then closed on its own UI thread through
                        // Invoke.
                        foreach (Form f in Application.OpenForms)
                            if (f.GetType().Name == "MessageBoxForm" && f.Visible)
                            {
                                lock (Boxes) Boxes.Add((string)Field(f, "msgbox_text"));
                                f.Invoke(new MethodInvoker(f.Close));
                            }
                    }
                    catch (InvalidOperationException) { }
                }
            }) { IsBackground = true }.Start();
        }

        public static string[] TakeBoxes()
        {
            lock (Boxes)
            {
                // Copying and clearing under the same lock ensures no box is lost or returned
                // twice.
                var seen = Boxes.ToArray();
                Boxes.Clear();
                return seen;
            }
        }

        public static object Field(object o, string name)
        {
            // Reads private instance fields only. A wrong name makes GetField return null, and the
            // call then throws.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // A Type argument selects a static call with a null target. Any other object is both
            // the method's owner and its target.
            var type = o as Type ?? o.GetType();
            return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Invoke(o is Type ? null : o, args);
        }

        public static void Handler(Main form, string name)
        {
            // Calls the handler with the form as sender, as the designer's wiring would.
            Call(form, name, form, EventArgs.Empty);
        }

        public static bool Busy(Main form, string worker)
        {
            return ((BackgroundWorker)Field(form, worker)).IsBusy;
        }

        // Shows the window and waits for its start-up check, as the program's start does.
        public static void Start(Main form)
        {
            form.Show();
            // Waits for both the start-up check and any update download it may start.
            PumpUntil(() => !Busy(form, "checkInfo") && !Busy(form, "downloadUpdate"));
        }

        public static void PumpUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            // DoEvents runs the queued messages, including BackgroundWorker completions that only
            // run on this thread. The test fails after 60 seconds.
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(60), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // A client folder with the launcher in it, as VarSys finds it.
        public static string Client(params string[] files)
        {
            string root = Path.Combine(Clients, Guid.NewGuid().ToString("N"));
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
                // Each file is a shell script that writes its working folder and arguments to
                // started.txt, and chmod makes it executable.
                File.WriteAllText(Path.Combine(root, file), "#!/bin/sh\necho \"$PWD $*\" > started.txt\n");
                Process.Start("chmod", "+x " + Path.Combine(root, file)).WaitForExit();
            }
            // Ensures the root exists even when no files are given.
            Directory.CreateDirectory(root);
            VarSys.launcherDir = root;
            // Some launcher code works from relative paths, so the current directory must be the
            // client root.
            Environment.CurrentDirectory = root;
            return root;
        }
    }
}
