namespace Normevio.Buss
{
    using System.IO;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using Normevio.Instruments;
    using System;

    public class TConfig
    {
        private const string FILE_NAME = "Config.txt";
        private const string DIR = "\\Normevio\\";

        /// <summary> Стойностите от Config.txt</summary>
        private SortedList<string, string> values = new SortedList<string, string>();

        public TConfig()
        {
            try{
                string sFullPath = System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.Personal) + DIR;
                
                //Папката Normevio трябва да се създава 
                //само ако файлът Config.txt не се намира в директорията Normevio под My Documents
                if (!Directory.Exists(sFullPath)) {
                    Directory.CreateDirectory(sFullPath);
                }

                sFullPath += FILE_NAME;

                //Ако файла Config.txt го няма в папката Normevio. Копира (за първи път).
                if (!File.Exists(sFullPath))
                {
                    // The first run seeds the user's copy from the file beside the executable;
                    // later edits in Documents are never overwritten.
                    File.Copy(Application.StartupPath + "\\" + FILE_NAME, sFullPath);
                }


                using (StreamReader sr = new StreamReader(sFullPath))
                {
                    String content = sr.ReadToEnd();

                    string[] lines = content.Split(
                        new string[] { System.Environment.NewLine },
                        StringSplitOptions.RemoveEmptyEntries);


    
                    foreach (string s in lines)
                    {
                        // Lines starting with // are treated as comments.
                        if (s.StartsWith("//")) { continue; }
                        string[] keyAndValue = s.Split(new string[] { "^^^" }, StringSplitOptions.RemoveEmptyEntries);
                        // Each line must contain a key and value separated by ^^^. A duplicate
                        // key, or a line with no value, throws and surfaces as a load error below.
                        values.Add(keyAndValue[0], keyAndValue[1]);
                    }
                }
            }catch(Exception ex) {
                // Any failure, including a missing source file, is rethrown with only the message,
                // so the original stack trace is lost.
                throw new NormevioLibException("Грешка при зареждане на " + FILE_NAME + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Взима стойността на даден параметър от Config.txt
        /// </summary>
        /// <param name="s"></param>
        /// <returns>Връща празен стринг, ако не съществува такъв параметър.</returns>
        public string Get(string s)
        {
            // A missing key returns an empty string instead of throwing.
            if (values.ContainsKey(s)) { return values[s]; }
            return "";
        }
    }
}
