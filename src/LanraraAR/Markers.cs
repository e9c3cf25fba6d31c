/*
 * Serializable pair of a marker ID and its scene object; the property reads and writes the same
 * field.
 */
using UnityEngine;

namespace LanraraAR
{
    [System.Serializable]
    public class Markers
    {
        [SerializeField]
        public string markerID;

        [SerializeField]
        public GameObject markerObject;

        public GameObject MarkerObject { get => markerObject; set => markerObject = value; }
    }
}
