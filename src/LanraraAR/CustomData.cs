/*
 * Serializable settings record covering a domain name, license key, tracking choice, build
 * location and version, plus flags for auto init and auto start, static camera, auto scale, photo
 * UI, desktop rendering, QR card, desktop tracking and mirroring, hiding the reset button,
 * tap-and-place and peel-away. Every field is public and marked for Unity serialization, and the
 * class holds no logic or defaults.
 */
using UnityEngine;

namespace LanraraAR
{
    [System.Serializable]
    public class CustomData
    {
        [SerializeField]
        public string _domainName;
        [SerializeField]
        public string _licenseKey;
        [SerializeField]
        public string _selectedTracking;
        [SerializeField]
        public string _selectedBuildLocation;
        [SerializeField]
        public bool _isAutoInit;
        [SerializeField]
        public bool _isAutoStart;
        [SerializeField]
        public bool _isStaticCamera;
        [SerializeField]
        public bool _setAutoScale;
        [SerializeField]
        public bool _enablePhotoUI;
        [SerializeField]
        public bool _renderSceneOnDesktop;
        [SerializeField]
        public bool _showQrCardOnDesktop;
        [SerializeField]
        public bool _enableTrackingOnDesktop;
        [SerializeField]
        public bool _enableMirroringOnDesktop;
        [SerializeField]
        public bool _hideResetButton;
        [SerializeField]
        public string _versionNumber;
        [SerializeField]
        public bool _isTapAndPlace;
        [SerializeField]
        public string _webarPlane;
        [SerializeField]
        public string _webarCursor;
        [SerializeField]
        public bool _isPeelAway;
    }
}
