/*
 * On Awake, optionally wipes all stored PlayerPrefs and the image cache, each chosen by its
 * Inspector flag.
 */
using UnityEngine;

namespace Percent
{
    public class Deleter : MonoBehaviour {
        public bool playerPref = false;
        public bool imageCache = false;

        void Awake() {
            if (playerPref) {
                // This clears every PlayerPrefs key for the app, not only this library's keys.
                PlayerPrefs.DeleteAll ();
            }

            if (imageCache) {
                ImageTool imageTool = new ImageTool ();
                imageTool.deleteAllCache ();
            }
        }
    }
}
