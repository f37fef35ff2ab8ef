/*
 * Parses the level file once, on the first Load, and keeps every level in a static list indexed
 * from zero. Read walks the lines in order. A tune line builds a MusicTuneImportData in a local
 * list, and a level line appends an empty LevelData. The weapons, beats, music, spawns and
 * minigame lines then fill in the most recent level. Music lines name tunes by their index in that
 * local list, so every tune a level uses must appear earlier in the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ImportData;

namespace Parser
{
    /// <summary>
    /// One level of Content/data/levels.txt: the weapon of each lane's ally, the enemy spawns, the
    /// delays between beats and the music, or the text of a minigame.
    /// </summary>
    public class LevelData
    {
        /// <summary>
        /// One enemy spawn, holding its time, lane and type as read from the file.
        /// </summary>
        public class Spawn
        {
            public int Time;
            public int Lane;
            public int Type;
        }

        public List<int> Weapons = new List<int>();
        public List<Spawn> Spawns = new List<Spawn>();
        public List<int> Beats = new List<int>();
        public MusicPathImportData Music = new MusicPathImportData();
        public string Minigame;

        /// <summary>
        /// Filled on the first Load and kept for the life of the program, so changes to the file
        /// after that are not read.
        /// </summary>
        private static List<LevelData> m_levels;

        public static LevelData Load(int level)
        {
            if (m_levels == null)
            {
                m_levels = Read(System.IO.Path.Combine(AppContext.BaseDirectory, "Content", "data", "levels.txt"));
            }
            // A level number outside the list makes the indexer throw ArgumentOutOfRangeException.
            return m_levels[level];
        }

        /// <summary>
        /// Lines are a keyword and its values; a "level" line starts the next level, and the
        /// tunes come before the levels that name them by their place.
        /// </summary>
        private static List<LevelData> Read(string file)
        {
            List<LevelData> levels = new List<LevelData>();
            List<MusicTuneImportData> tunes = new List<MusicTuneImportData>();
            foreach (string line in File.ReadAllLines(file))
            {
                // Runs of spaces count as one separator, and empty lines and lines starting with #
                // are skipped.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                // The level that the following keywords fill in; it is null before the first level
                // line, so any level keyword before it throws NullReferenceException.
                LevelData level = levels.LastOrDefault();
                switch (words[0])
                {
                    case "tune":
                        // A tune line reads "tune loop end" followed by point:sound:volume:pitch
                        // words. For example, "tune 0 4000 0:2:0.8:1.0" gives one tone of sound 2
                        // at play point 0, and Fields leaves out the loop and end words because
                        // they have no colon.
                        MusicTuneImportData tune = new MusicTuneImportData { LoopPoint = int.Parse(words[1]), EndTime = int.Parse(words[2]) };
                        foreach (string[] tone in Fields(words))
                        {
                            tune.PlayPoints.Add(int.Parse(tone[0]));
                            tune.Tones.Add(new MusicToneImportData
                            {
                                Sound = int.Parse(tone[1]),
                                Volume = float.Parse(tone[2], CultureInfo.InvariantCulture),
                                Pitch = float.Parse(tone[3], CultureInfo.InvariantCulture)
                            });
                        }
                        tunes.Add(tune);
                        break;
                    case "level":
                        levels.Add(new LevelData());
                        break;
                    case "weapons":
                        level.Weapons.AddRange(words.Skip(1).Select(int.Parse));
                        break;
                    case "beats":
                        level.Beats.AddRange(words.Skip(1).Select(int.Parse));
                        break;
                    case "music":
                        foreach (string[] part in Fields(words))
                        {
                            // Each music word is tune:start:duration, and the tune index points
                            // into the tunes read so far; for example, "1:0:8000" uses the second
                            // tune.
                            level.Music.Tunes.Add(tunes[int.Parse(part[0])]);
                            level.Music.StartTimes.Add(int.Parse(part[1]));
                            level.Music.Durations.Add(int.Parse(part[2]));
                        }
                        break;
                    case "spawns":
                        foreach (string[] spawn in Fields(words))
                        {
                            level.Spawns.Add(new Spawn { Time = int.Parse(spawn[0]), Lane = int.Parse(spawn[1]), Type = int.Parse(spawn[2]) });
                        }
                        break;
                    case "minigame":
                        // Keeps the rest of the raw line after the first space, inner spacing
                        // included, rather than the split words.
                        level.Minigame = line.Substring(line.IndexOf(' ') + 1);
                        break;
                }
            }
            return levels;
        }

        /// <summary>
        /// The colon-separated values of each word after the keyword.
        /// </summary>
        private static IEnumerable<string[]> Fields(string[] words)
        {
            // Only words containing a colon count, so plain values after the keyword are skipped;
            // "spawns 500:1:0 1200:2:3" gives two arrays of three strings each.
            return words.Skip(1).Where(w => w.Contains(':')).Select(w => w.Split(':'));
        }
    }
}
