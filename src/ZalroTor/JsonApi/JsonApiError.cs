/*
 * Read-only JSON:API error object that exposes id, status, code, title and detail as strings.
 * Nothing in the class assigns its private fields, so every property returns null unless the
 * fields are written from outside. The UsedImplicitly marks stop JetBrains tooling from flagging
 * these never-assigned fields as unused.
 */
using JetBrains.Annotations;

namespace ZalroTor.JsonApi
{
    public class JsonApiError
    {
        [UsedImplicitly]
        private string _code;

        [UsedImplicitly]
        private string _detail;

        [UsedImplicitly]
        private string _id;

        [UsedImplicitly]
        private string _status;

        [UsedImplicitly]
        private string _title;

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
        }

        public string Detail
        {
            get
            {
                return _detail;
            }
        }
    }
}
