/*
 * Ordered list of marker ID and scene object pairs. It offers linear lookups in both directions
 * and a refresh that passes one entry's ID to the MarkerData on its object, which updates that
 * object's preview sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanraraAR
{
    public  class MarkerList : MonoBehaviour
    {
        [SerializeField]
        [HideInInspector]
        public List<Markers> markerElements = new List<Markers>(10);

        [HideInInspector]
        public bool autoMarkerDetect = false;

        public void AddNew( Markers markers)
        {
            markerElements.Add(markers);
        }

        void Remove(int index)
        {
            markerElements.RemoveAt(index);
        }

        /// <summary>
        /// Returns the first match, or null when no entry has that ID.
        /// </summary>
        public GameObject GetItem(string markId)
        {
            foreach (Markers items in markerElements)
            {
                if (items.markerID == markId)
                {
                    return items.markerObject;
                }
            }
            return null;
         }

        public string GetMarkerID(GameObject obj)
        {

            foreach(Markers items in markerElements)
            {
                if (items.markerObject == obj)
                {
                    return items.markerID;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing on WebGL. Otherwise only the entry at index val is refreshed, and it is
        /// skipped if its object is null or its ID is empty or shorter than 36 characters. A val
        /// outside the list touches nothing.
        /// </summary>
        public void checkUpdate(int val)
        {
            if (Application.platform.ToString() == "WebGLPlayer")
            {
                 return;
            }
            for (int i = 0; i < markerElements.Count; i++)
            {
                if (i == val)
                {
                 var obj = markerElements[i];
                if (obj.markerObject == null || string.IsNullOrEmpty(obj.markerID) || obj.markerID.Length < 36)
                    {
                        continue;
                    }

                  // The ID is looked up again by object, so if two entries share one object, the
                  // first entry's ID is the one sent.
                  obj.markerObject.GetComponent<MarkerData>().UpdateUI(GetMarkerID(obj.markerObject));
                }
            }     
        }

        void OnValidate()
        {

        }

    }
}
