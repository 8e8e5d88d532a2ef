/*
 * Makes ControlImage a raycast target while another 2D collider is inside this trigger, clears
 * that on exit, and logs each change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace BRAVOLIO
{
    public class ColiderControl : MonoBehaviour
    {
        public Image ControlImage;
        private void OnTriggerEnter2D(Collider2D other)
        {
            ControlImage.raycastTarget = true;
            Debug.Log("true");
        }
        private void OnTriggerExit2D(Collider2D other)
        {
            ControlImage.raycastTarget = false;
            Debug.Log("false");
        }
    }
}
