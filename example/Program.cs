using System;
using System.IO;
using CSShowHex;

namespace Example
{
    /// <summary>
    /// Does the part of the main window that the dialogs are made for. "Example IMAGE" loads IMAGE
    /// into the stand-in's bank, shows the search dialog and prints what it found; each line read
    /// from standard input then plays F3, the search for the next hit. "Example --manual URL" shows
    /// the manual window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args[0] == "--manual")
            {
                ManualForm manual = new ManualForm();
                manual.setUrl(args[1]);
                manual.ShowDialog();
                return;
            }

            byte[] image = File.ReadAllBytes(args[0]);
            Array.Copy(image, phex.memory, Math.Min(image.Length, phex.memory.Length));

            MemSearchForm search = new MemSearchForm();
            search.ShowDialog();
            Console.WriteLine(search.getlabelMemoryFound());
            while (search.getIsMemoryFound() && Console.ReadLine() != null)
            {
                search.incStartAddr();
                search.searchValue();
                Console.WriteLine(search.getlabelMemoryFound());
            }
        }
    }
}
