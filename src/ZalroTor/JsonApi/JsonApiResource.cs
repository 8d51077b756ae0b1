/*
 * Wraps one JSON:API resource object: its id, its type and the payload object built from it. The
 * values are set at construction, and the private setters keep them from being changed through the
 * public API afterwards.
 */
using JetBrains.Annotations;
using System.Diagnostics;

namespace ZalroTor.JsonApi
{
    public class JsonApiResource
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object m_resource;

        /// <summary>
        /// Arguments are stored as given. The CanBeNull and NotNull marks on the properties are
        /// only static-analysis hints, so a null type or resource still reaches the fields.
        /// </summary>
        public JsonApiResource(string id, string type, object resource)
        {
            Id = id;
            Type = type;
            Resource = resource;
        }

        [CanBeNull]
        public string Id
        {
            get
            {
                return m_id;
            }
            private set
            {
                m_id = value;
            }
        }

        [NotNull]
        public string Type
        {
            get
            {
                return m_type;
            }
            private set
            {
                m_type = value;
            }
        }

        [NotNull]
        public object Resource
        {
            get
            {
                return m_resource;
            }
            private set
            {
                m_resource = value;
            }
        }
    }
}
