/*
 * Holds mutable selection and alarm state, including lookup tables with 1, 4, 9 and 16 entries.
 * The arrays stay null until CreateInstance runs, so it must be called before anything reads them.
 */
namespace LANSAVEX
{
    class ConfigurationEX
    {
        public int statusLANSAVEX;
        public int muxSelected;
        public int viewSelected;
        public int map1;
        public int[] map2;
        public int[] map3;
        public int[] map4;
        public int numberCamerasConnected;
        public bool isMUXSelectedAlarmed;
        public int indexServerSelectedAlarmed;

        public void CreateInstance()
        {
            this.statusLANSAVEX = 0;
            // Both selections start at 1 rather than 0, while the status and counters start at 0.
            this.muxSelected = 1;
            this.viewSelected = 1;

            this.map1 = 1;
            // Each table maps its position to that position plus one, starting as the identity
            // order; for example, map3[0] is 1 and map3[8] is 9.
            this.map2 = new int[4];
            for (int i = 0; i < 4; i++)
            {
                this.map2[i] = i + 1;
            }
            this.map3 = new int[9];
            for (int i = 0; i < 9; i++)
            {
                this.map3[i] = i + 1;
            }
            this.map4 = new int[16];
            for (int i = 0; i < 16; i++)
            {
                this.map4[i] = i + 1;
            }

            this.numberCamerasConnected = 0;
            this.isMUXSelectedAlarmed = false;
            this.indexServerSelectedAlarmed = 0;
        }
    }
}
