/*
 * Bundles connection credentials, alarm flags, command-line text and timing values into public
 * fields. CreateInstance fills them from Config defaults; until it runs, camerasAlarmed and the
 * strings are null and both timestamps are DateTime.MinValue.
 */
using System;
using LANSAVEX.Properties;

namespace LANSAVEX
{
    class DataConnection
    {
        public string user;
        public string password;
        public string ip;
        public int muxAlarmed;
        public bool showButtonExit;
        public int[] camerasAlarmed;
        public bool isAlarmed;
        public string commandLine;
        public bool savePosition;
        public bool isLogFile;
        public int offset;
        public int PreviousSec;
        public DateTime timeActivation;
        public DateTime timePrevious;
        public bool isKill;

        public void CreateInstance()
        {
            this.user = Config._CONNECTION_PARAMETERS_USER_DEFAULT;
            this.password = Config._CONNECTION_PARAMETERS_PASSWORD_DEFAULT;
            this.ip = Config._CONNECTION_PARAMETERS_IP_DEFAULT;
            this.showButtonExit = Config._CONNECTION_PARAMETERS_SHOWBUTTONEXIT_DEFAULT;

            this.muxAlarmed = Config._CONNECTION_PARAMETERS_MUXALARMED_DEFAULT;
            // Sixteen slots, each seeded with the same default ID from Config, so no slot differs
            // from another after reset.
            this.camerasAlarmed = new int[16];
            for (int i = 0; i < 16; i++)
            {
                this.camerasAlarmed[i] = Config._CONNECTION_PARAMETERS_IDCAMERAALARMED_DEFAULT;
            }
            this.isAlarmed = Config._CONNECTION_PARAMETERS_ISALARMED_DEFAULT;
            this.commandLine = Config._CONNECTION_PARAMETERS_COMMANDLINE_DEFAULT;

            // Unlike the fields above, these four take literal defaults rather than Config values.
            this.isKill = false;
            this.savePosition = false;
            this.isLogFile = false;
            this.offset = 0;

            this.PreviousSec = 0;
            // Two separate DateTime.Now reads, so the two stamps can differ by a few ticks.
            // PreviousSec starts at 0 regardless of the current second.
            this.timeActivation = DateTime.Now;
            this.timePrevious = DateTime.Now;
        }
    }
}
