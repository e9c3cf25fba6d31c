/*
 * Serializable record of a chosen loading template, its animation URL and the selected index.
 */
using UnityEngine;

namespace LanraraAR
{

    [System.Serializable]
    public class LoadingData
    {
        [SerializeField]
        public string _selectedTemplate;

        [SerializeField]
        public string _selectedAnimURL;

        [SerializeField]
        public int _selectedIndex;
    }

}
