namespace Common
{
    /// <summary>
    /// Where and how fast a stream plays: Anchor and Initiate are the unit's timestamps of the playback start, Speed
    /// below 1 is slow motion; live play has Speed 0.
    /// </summary>
    public class PlayState
    {
        public PlayState()
        {
        }

        public PlayState(long anchor, long initiate, double speed)
        {
            this.Anchor = anchor;
            this.Initiate = initiate;
            this.Speed = speed;
        }

        public long Anchor { get; set; }

        public long Initiate { get; set; }

        public double Speed { get; set; }
    }
}
