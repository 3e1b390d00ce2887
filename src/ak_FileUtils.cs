/*
 * Writes a whole string to a file, replacing any earlier contents.
 */
using System.IO;
public class ak_FileUtils
{

    public static void WriteToFile(string filename, string srcString)
    {
        using (StreamWriter sw = new StreamWriter(filename))
        {
            sw.Write(srcString);
        }
    }
}
