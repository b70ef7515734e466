// Plain stand-in for Excel, a desktop program that can't be had here. It holds the workbooks it
// is asked to open and, once made visible, says on standard output which file it shows.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool visible;

        public Workbooks Workbooks { get; } = new Workbooks();

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (visible && Workbooks.Files.Count > 0)
                {
                    Console.WriteLine("Excel shows " + Workbooks.Files[Workbooks.Files.Count - 1]);
                }
            }
        }
    }

    public class Workbooks
    {
        internal readonly List<string> Files = new List<string>();

        public void Open(string Filename)
        {
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("Excel cannot find '" + Filename + "'.", Filename);
            }
            Files.Add(Path.GetFullPath(Filename));
        }
    }
}
