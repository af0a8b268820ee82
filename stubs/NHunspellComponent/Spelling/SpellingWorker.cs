// Stand-in for NHunspellComponent.Spelling.SpellingWorker (the NHunspellComponent library is not
// served): checks an editor's words with WeCantSpell.Hunspell and Debian's hunspell-en-us
// dictionary. Only the members the program calls are here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using WeCantSpell.Hunspell;

namespace NHunspellComponent.Spelling
{
    public class SpellingWorker : Component
    {
        private const string DICTIONARY_FILE = "/usr/share/hunspell/en_US.dic";

        private static readonly Regex regWord = new Regex(@"[\p{L}]+(?:'[\p{L}]+)*", RegexOptions.Compiled);
        private static WordList dictionary;
        private static bool dictionaryLoaded;

        private CustomPaintRichText editor;

        /// <summary>The box whose words this worker checks.</summary>
        public CustomPaintRichText Editor
        {
            get { return editor; }
            set
            {
                if (editor != null) editor.Worker = null;
                editor = value;
                if (editor != null) editor.Worker = this;
            }
        }

        /// <summary>
        /// Start index and length of each word the dictionary does not hold. Without a dictionary
        /// nothing is marked.
        /// </summary>
        public Dictionary<int, int> FindMisspelledSections(string text)
        {
            Dictionary<int, int> sections = new Dictionary<int, int>();
            WordList words = GetDictionary();
            if (words == null || string.IsNullOrEmpty(text)) return sections;

            foreach (Match word in regWord.Matches(text))
            {
                if (!words.Check(word.Value))
                {
                    sections[word.Index] = word.Length;
                }
            }
            return sections;
        }

        private static WordList GetDictionary()
        {
            if (!dictionaryLoaded)
            {
                dictionaryLoaded = true;
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en_US.dic");
                if (!File.Exists(path)) path = DICTIONARY_FILE;
                if (File.Exists(path))
                {
                    dictionary = WordList.CreateFromFiles(path);
                }
            }
            return dictionary;
        }
    }
}
