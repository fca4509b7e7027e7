using System;
using System.Runtime.Serialization;

namespace Lantedor.VideoSurveillance.PtzManagement
{
    /// <summary>
    /// Carries only the id of the removed camera, encoder or user; the record itself is no longer
    /// available.
    /// </summary>
    [DataContract]
    public class EntityDeletedEventArgs : EventArgs
    {
        /// <summary>
        /// Id of Deleted Entity
        /// </summary>
        [DataMember]
        public Guid Entity { get; private set; }

        /// <summary>
        /// Creates a new EntityDeletedEventArgs
        /// </summary>
        public EntityDeletedEventArgs(Guid entity)
        {
            Entity = entity;
        }
    }
}
