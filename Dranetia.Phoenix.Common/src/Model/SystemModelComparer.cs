using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Two configured systems are the same site when they have the same address (any case) and port.</summary>
    public class SystemModelComparer : IEqualityComparer<SystemModel>
    {
        public bool Equals(SystemModel x, SystemModel y) =>
            ReferenceEquals(x, y) || (x != null && y != null && x.Port == y.Port && string.Equals(x.Address, y.Address, StringComparison.OrdinalIgnoreCase));

        public int GetHashCode(SystemModel obj) => obj == null ? 0 : (obj.Address?.ToUpperInvariant().GetHashCode() ?? 0) * 397 ^ obj.Port;
    }
}
