/*
 * Nested serializable shapes for a marker reply. Root holds a status flag and a Response, and the
 * Response holds a list of marker strings and a Metadata that carries one message.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanraraAR
{
    [System.Serializable]
    public class DWMarker
    {

        [System.Serializable]
        public class Root
        {

            [SerializeField]
            public bool status;

            /// <summary>
            /// This field is public, so Unity serializes it even without the attribute.
            /// </summary>
            public Response response;
        }

        [System.Serializable]
        public class Response
        {
            [SerializeField]
            public List<string> markers;

            [SerializeField]
            public Metadata metadata;
        }

        [System.Serializable]
        public class Metadata
        {

            [SerializeField]
            public string message;
        }
    }

}
