// Stub (maker's library): an audit-trail description (text template id and its values), serialized for storage
// as "template|value|value...".
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public class DescriptionHelper
    {
        private readonly List<Parameter> m_parameters;
        private readonly int m_template;

        public DescriptionHelper(List<Parameter> parameters, int template)
        {
            m_parameters = parameters;
            m_template = template;
        }

        public string Serialize()
        {
            return string.Join("|", new[] { m_template.ToString() }.Concat(m_parameters.Select(p => p.Value?.ToString() ?? string.Empty)));
        }
    }
}
