// Stand-in (server): the directory and archivers the Gx controls talk to. It knows only what a test or an
// example put in it: users, entities (cameras, archivers) and recorded sequences.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Omnicast.Sdk
{
    public static class GxDirectoryStandIn
    {
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, string> s_users = new Dictionary<string, string>();
        private static readonly Dictionary<Guid, GxEntity> s_entities = new Dictionary<Guid, GxEntity>();
        private static readonly List<Tuple<Guid, Guid, DateTime, DateTime>> s_sequences = new List<Tuple<Guid, Guid, DateTime, DateTime>>();
        private static readonly HashSet<Guid> s_talkBack = new HashSet<Guid>();

        /// <summary>Cameras that an audio encoder sends sound to now (what reached the cameras' speakers).</summary>
        public static bool IsReceivingTalkBack(Guid cameraGuid)
        {
            lock (s_lock) return s_talkBack.Contains(cameraGuid);
        }

        internal static void SetTalkBack(Guid cameraGuid, bool on)
        {
            lock (s_lock)
            {
                if (on) s_talkBack.Add(cameraGuid); else s_talkBack.Remove(cameraGuid);
            }
        }

        public static void AddUser(string directory, string username, string password)
        {
            lock (s_lock) s_users[directory + "|" + username] = password ?? string.Empty;
        }

        public static GxEntity AddEntity(Guid guid, string name, Types.GxAppType applicationType)
        {
            var entity = new GxEntity(guid, name, applicationType);
            lock (s_lock) s_entities[guid] = entity;
            return entity;
        }

        public static void AddSequence(Guid cameraGuid, Guid archiverGuid, DateTime startTime, DateTime endTime)
        {
            lock (s_lock) s_sequences.Add(Tuple.Create(cameraGuid, archiverGuid, startTime, endTime));
        }

        internal static bool CheckUser(string directory, string username, string password)
        {
            string known;
            lock (s_lock) return s_users.TryGetValue(directory + "|" + username, out known) && known == (password ?? string.Empty);
        }

        internal static GxEntity FindEntity(Guid guid)
        {
            GxEntity entity;
            lock (s_lock) return s_entities.TryGetValue(guid, out entity) ? entity : null;
        }

        internal static List<Guid> EntityGuids()
        {
            lock (s_lock) return s_entities.Keys.ToList();
        }

        internal static List<Tuple<Guid, Guid, DateTime, DateTime>> FindSequences(Guid cameraGuid, DateTime start, DateTime end)
        {
            lock (s_lock)
                return s_sequences.Where(s => s.Item1 == cameraGuid && s.Item4 >= start && s.Item3 <= end).OrderBy(s => s.Item3).ToList();
        }
    }
}
