// Stub (maker's library): internal media SDK type, an ASF encoding profile.
using System;

namespace Lantedor.Sdk.Media.Export
{
    public class AsfProfile
    {
        public AsfProfile()
        {
        }

        public AsfProfile(string name, string description, Guid profile)
        {
            Name = name;
            Description = description;
            Profile = profile;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public Guid Profile { get; set; }
    }
}
