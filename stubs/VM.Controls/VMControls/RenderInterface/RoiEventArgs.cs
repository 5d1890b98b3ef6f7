// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System;

namespace VMControls.RenderInterface
{
    public class RoiEventArgs : EventArgs
    {
        public RoiEventArgs(IROI roi)
        {
            Roi = roi;
        }

        public IROI Roi { get; }
    }
}
