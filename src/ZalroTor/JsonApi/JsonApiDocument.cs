/*
 * Holds a JSON:API top-level document made of data resources, errors and meta, each of which may
 * be absent. Values enter only through the constructor. It throws JsonApiInvalidDataException when
 * all three are missing or when data and errors are both given, and then stores the given
 * references through private setters.
 */
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;
using ZalroTor.JsonApi.Exceptions;

namespace ZalroTor.JsonApi
{
    public class JsonApiDocument
    {

        /// <summary>
        /// Backing fields are hidden from the debugger so that inspecting a document shows only the
        /// public properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<JsonApiResource> m_data;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<JsonApiError> m_errors;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<string, object> m_meta;


        public JsonApiDocument(
            [CanBeNull]
            IList<JsonApiResource> data,
            [CanBeNull]
            IList<JsonApiError> errors,
            [CanBeNull]
            IDictionary<string, object> meta)
        {
            // Only null counts as absent here, so an empty list or an empty meta dictionary passes
            // this check.
            if (data == null && errors == null && meta == null)
            {
                throw new JsonApiInvalidDataException("The document MUST contain at least 'data', 'errors', or 'meta'");
            }

            // Meta may come with either data or errors; only data together with errors is refused.
            if (data != null && errors != null)
            {
                throw new JsonApiInvalidDataException("The members data and errors MUST NOT coexist in the same document.");
            }

            Data = data;
            Errors = errors;
            Meta = meta;
        }

        [CanBeNull]
        public IList<JsonApiResource> Data
        {
            get
            {
                return m_data;
            }
            private set
            {
                m_data = value;
            }
        }

        [CanBeNull]
        public IList<JsonApiError> Errors
        {
            get
            {
                return m_errors;
            }
            private set
            {
                m_errors = value;
            }
        }

        [CanBeNull]
        public IDictionary<string, object> Meta
        {
            get
            {
                return m_meta;
            }
            private set
            {
                m_meta = value;
            }
        }
    }
}
