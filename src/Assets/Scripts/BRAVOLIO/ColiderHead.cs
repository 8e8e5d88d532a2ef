/*
 * Swaps the active Man figure for ManShivering while a 2D collider is inside this trigger, and
 * swaps back on exit. Each swap runs only when the figure it replaces is active, so a repeated
 * enter or exit leaves the state unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace BRAVOLIO
{
    public class ColiderHead : MonoBehaviour
    {
        public GameObject Man;
        public GameObject ManShivering;
        private void OnTriggerEnter2D(Collider2D other)
        {
            
            if (Man.activeInHierarchy)
            {
                Man.SetActive(false);
                ManShivering.SetActive(true);
            }
            
        }
        private void OnTriggerExit2D(Collider2D other)
        {
            if (ManShivering.activeInHierarchy)
            {
                Man.SetActive(true);
                ManShivering.SetActive(false);
            }
        }
    }
}
