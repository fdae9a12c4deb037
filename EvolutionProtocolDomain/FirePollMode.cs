/*
 * Holds three private mode codes, off 0, search 1 and on 3, that no code outside the class can
 * read.
 */
namespace EvolutionProtocolDomain
{
    public class FirePollMode
    {
        private byte ModeOff { get; set; }

        private byte ModeSearch { get; set; }

        private byte ModeOn { get; set; }

        public FirePollMode()
        {
            ModeOff = 0;
            ModeSearch = 1;
            ModeOn = 3;
        }
    }
}
