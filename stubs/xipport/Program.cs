// A stand-in for the outside tool xipport, which can't be had here: it only prints the folder it
// was started in and the names of the files there, so XIP Tools' Xipport button has something to
// start. It does not take XIP files apart.
using System;
using System.IO;

namespace Xipport
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine(Directory.GetCurrentDirectory());
            foreach (string szFile in Directory.GetFiles(Directory.GetCurrentDirectory()))
                Console.WriteLine(Path.GetFileName(szFile));
        }
    }
}
