/*
 * Holds one level's text as a single string and reads values from it by splitting on tag pairs
 * written as <name>value</name>; LevelLoader fills it from the first line of a file under
 * Content/Levels.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MoneyRunner.Code.Classes.Level
{
    public class MyLevel
    {
        public string raw { get; private set; }

        public MyLevel(string raw){
            this.raw = raw;
        }


        public string[] getWorldIds(){
            return raw.Split( new char[]{';'} );
            
        }

        /// <summary>
        /// Returns the text between the first opening tag and the next closing tag; without an
        /// opening tag Split yields one element and index 1 throws.
        /// </summary>
        public string getValueOfParameter(string parameter){
            return raw.Split( new string[]{ "<" + parameter + ">" }, StringSplitOptions.None)[1].Split(new string[]{"</" + parameter + ">"}, StringSplitOptions.None)[0];
        }
        /// <summary>
        /// Repeated values must be adjacent: "&lt;a&gt;1&lt;/a&gt;&lt;a&gt;2&lt;/a&gt;" splits on
        /// "&lt;/a&gt;&lt;a&gt;" into "&lt;a&gt;1" and "2&lt;/a&gt;", which the replaces trim to 1
        /// and 2. An empty raw returns an empty array.
        /// </summary>
        public string[] getValuesOfParameter(string parameter) {

            string[] toReturn = raw.Split(new string[] { "</" + parameter + "><" + parameter + ">" }, StringSplitOptions.None);

            toReturn[0] = toReturn[0].Replace("<" + parameter + ">", "");
            toReturn[toReturn.Length - 1] = toReturn[toReturn.Length - 1].Replace("</" + parameter + ">", "");

            if (toReturn.Length == 1 && toReturn[0] == "") {
                return new string[0];
            }

            return toReturn;
        
        }
        /// <summary>
        /// Same reading on a given fragment, such as one value returned above, so nested tags can
        /// be reached.
        /// </summary>
        public string getValueOfParameter(string parameter , string text)
        {
            return text.Split( new string[]{ "<" + parameter + ">" }, StringSplitOptions.None)[1].Split(new string[]{ "</" + parameter + ">" }, StringSplitOptions.None)[0];
        }
        public string[] getValuesOfParameter(string parameter , string text) {

            string[] toReturn = text.Split( new string[]{ "</" + parameter + "><" + parameter + ">" }, StringSplitOptions.None);

            toReturn[0] = toReturn[0].Replace("<" + parameter + ">", "");
            toReturn[toReturn.Length - 1] = toReturn[toReturn.Length - 1].Replace("</" + parameter + ">", "");

            if (toReturn.Length == 1 && toReturn[0] == "") {
                return new string[0];
            }

            return toReturn;
        }

    }


    public static class LevelLoader {

        public static MyLevel loadLevel(string path) {

            using (Stream stream = TitleContainer.OpenStream("Content/Levels/" + path)) {
                StreamReader reader = new StreamReader(stream);

                return new MyLevel(reader.ReadLine());
            }
        }

    }


}
