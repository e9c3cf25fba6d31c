/*
 * Editor-side marker preview. On Awake a grandchild SpriteRenderer is hidden from the hierarchy,
 * and later its sprite is swapped for a PNG loaded from disk by marker ID, or cleared. Every
 * method reaches the renderer through child 0 of child 0, so the object must keep that nesting or
 * GetChild fails.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LanraraAR
{
    /// <summary>
    /// Awake also runs in edit mode, so the hide flag is applied in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class MarkerData : MonoBehaviour
    {
        /// <summary>
        /// The list starts with one placeholder entry before any marker IDs.
        /// </summary>
        [HideInInspector]
        public List<string> markerDataList = new List<string> { "Select Marker" };

        MarkerList markerList;

        private void Awake()
        {
            this.gameObject.transform.GetChild(0).transform.GetChild(0).hideFlags = HideFlags.HideInHierarchy;
        }

        public void UpdateUI(string markID)
        {
            // For the ID "abc" this reads Assets/webarSDK/Editor/MarkerData/abc.png. If the file
            // is missing, the sprite is cleared instead.
            string markerFile = "Assets/webarSDK/Editor/MarkerData/" + markID + ".png";
            if (File.Exists(markerFile))
            {
                this.gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = LoadNewSprite(markerFile);
            }
            else
            {
                this.gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        private void HideSprite(bool check)
        {
            if (check)
            {
                this.gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                this.gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            }
        }

        public void RemoveSprite()
        {
            this.gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
        }

        /// <summary>
        /// The pivot is the texture center, and 100 pixels map to one unit unless a different value
        /// is passed.
        /// </summary>
        Sprite LoadNewSprite(string FilePath, float PixelsPerUnit = 100.0f)
        {
            if (File.Exists(FilePath))
            {
                Texture2D SpriteTexture = LoadTexture(FilePath);
                return Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0.5f, 0.5f), PixelsPerUnit);
            }
            return null;
        }

        private Texture2D LoadTexture(string FilePath)
        {
            if (File.Exists(FilePath))
            {
                byte[] FileData = File.ReadAllBytes(FilePath);
                // The 2x2 size is only a starting size; LoadImage resizes the texture to match the
                // image.
                Texture2D Tex2D = new Texture2D(2, 2);
                Tex2D.LoadImage(FileData);
                return Tex2D;
            }
            return null;
        }

        void Update()
        {
            
        }

    }
}
