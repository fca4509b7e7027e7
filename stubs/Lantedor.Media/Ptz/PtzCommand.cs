// Stub (maker's library): one PTZ command with its two arguments.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Media.Ptz
{
    public class PtzCommand
    {
        public int Argument1 { get; set; }
        public int Argument2 { get; set; }
        public PtzCommandType CommandType { get; set; }
    }
}
