// Stub (maker's library): the PTZ actions an idle camera may run: go to a preset, run a pattern, start a preset tour.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class GoToPresetAction : PtzCommandAction
    {
        public GoToPresetAction() { CommandType = PtzCommandType.GoToPreset; }
        public int PresetId { get => Parameter1; set => Parameter1 = value; }
    }

    public class RunPatternAction : PtzCommandAction
    {
        public RunPatternAction() { CommandType = PtzCommandType.RunPattern; }
        public int PatternId { get => Parameter1; set => Parameter1 = value; }
    }

    public class StartPresetTourAction : PtzCommandAction
    {
        public StartPresetTourAction() { CommandType = PtzCommandType.StartPresetTour; }
        public int PresetTourId { get => Parameter1; set => Parameter1 = value; }
    }
}
