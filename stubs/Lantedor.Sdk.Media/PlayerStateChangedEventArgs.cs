// Stub (maker's library): internal media SDK type, new state of a player.
using System;

namespace Lantedor.Sdk.Media
{
    public class PlayerStateChangedEventArgs : EventArgs
    {
        public PlayerStateChangedEventArgs(PlayerState state)
        {
            State = state;
        }

        public PlayerState State { get; private set; }
    }
}
