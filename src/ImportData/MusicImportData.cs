using System.Collections.Generic;

namespace ImportData
{
    /// <summary>
    /// The tunes of a level's music, index i of each list describing the same part.
    /// </summary>
    public class MusicPathImportData
    {
        public List<int> Durations = new List<int>();
        public List<int> StartTimes = new List<int>();
        public List<MusicTuneImportData> Tunes = new List<MusicTuneImportData>();
    }

    /// <summary>
    /// A looping tune: tone k plays at play point k.
    /// </summary>
    public class MusicTuneImportData
    {
        public int LoopPoint;
        public int EndTime;
        public List<int> PlayPoints = new List<int>();
        public List<MusicToneImportData> Tones = new List<MusicToneImportData>();
    }

    public class MusicToneImportData
    {
        public int Sound;
        public float Volume;
        public float Pitch;
    }
}
