// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
using System;

namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// One edge point of a match model: position and the algorithm's score and weight flags.
    /// </summary>
    [Serializable]
    public struct MVBPATMATCH_EDGEPOINT_OUT
    {
        public double x;
        public double y;
        public int score_flag;
        public int weight_flag;
    }
}
