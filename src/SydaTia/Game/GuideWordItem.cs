/*
 * Holds a public OK button for a guide item; OnShow has an empty body.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GuideWordItem : MonoBehaviour
    {
        public Button buttonOk;

        public void OnShow()
        {

        }
    }
}
