/*
 * Appends one line of text to a fixed log file, opening and closing the file on every call.
 */
using System.IO;

namespace PaperCraft
{
    static class Logger
    {
        public static void WriteLine(string text)
        {
            using (StreamWriter w = new StreamWriter("E:\\PaperCraft\\log.txt", true))
            {
                w.WriteLine(text);
            }
        }
    }
}
