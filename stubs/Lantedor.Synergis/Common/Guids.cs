// Stub (maker's library): well-known directory ids: the service account user.
using System;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        public static readonly Guid Service = new Guid("00000000-0000-0000-0000-00000000000a");
    }
}
