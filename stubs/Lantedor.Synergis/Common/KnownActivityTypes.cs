// Stub (maker's library): ids of the activity kinds kept in the audit trail.
using System;

namespace Lantedor.Synergis.Common
{
    public static class KnownActivityTypes
    {
        public static readonly Guid PtzCommands = new Guid("4a1e6d3c-2b7f-4e0a-8c5d-9f3e2a1b0c01");
    }
}
