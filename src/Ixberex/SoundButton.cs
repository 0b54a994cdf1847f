using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Plays the click sound when the Button on its object is clicked.
    /// </summary>
    public class SoundButton : MonoBehaviour
    {
        public static string defaultClickSound;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (!string.IsNullOrEmpty(defaultClickSound))
            {
                TMonoSingleton<AudioMgr>.S.PlaySound(defaultClickSound);
            }
        }
    }
}
