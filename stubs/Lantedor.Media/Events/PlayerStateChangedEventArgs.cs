// Stand-in (media engine): a player changed state.
using System;

namespace Lantedor.Media.Events
{
    public class PlayerStateChangedEventArgs : EventArgs
    {
        public PlayerStateChangedEventArgs(PlayerState state) => State = state;

        public PlayerState State { get; }
    }
}
