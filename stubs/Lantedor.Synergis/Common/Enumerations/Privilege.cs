// Stub (maker's library): a privilege, identified by a Guid.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public struct Privilege : IEquatable<Privilege>
    {
        public static readonly Privilege PtzControl = new Privilege(new Guid("6e2b7c4a-1f0d-4c56-9a61-3b1d8e1f0a01"));
        public static readonly Privilege LockPtz = new Privilege(new Guid("6e2b7c4a-1f0d-4c56-9a61-3b1d8e1f0a02"));
        public static readonly Privilege OverrideLockPtz = new Privilege(new Guid("6e2b7c4a-1f0d-4c56-9a61-3b1d8e1f0a03"));

        private readonly Guid m_id;

        private Privilege(Guid id)
        {
            m_id = id;
        }

        public static explicit operator Guid(Privilege privilege) => privilege.m_id;
        public static explicit operator Privilege(Guid id) => new Privilege(id);

        public bool Equals(Privilege other) => m_id == other.m_id;
        public override bool Equals(object obj) => obj is Privilege other && Equals(other);
        public override int GetHashCode() => m_id.GetHashCode();
    }
}
