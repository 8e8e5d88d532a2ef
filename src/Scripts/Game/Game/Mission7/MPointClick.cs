/*
 * Receives pointer down, up, begin-drag, drag and end-drag events through Unity's EventSystems
 * interfaces for one UI element, carrying a Mission7 reference and an Index set in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace BRAVOLIO
{
    public class MPointClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        public Mission7 Miss;
        public int Index;

        public void OnPointerDown(PointerEventData eventData)
        {
        }
        public void OnPointerUp(PointerEventData eventData)
        {
        }
        public void OnBeginDrag(PointerEventData eventData)
        {
        }
        public void OnDrag(PointerEventData eventData)
        {

        }
        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
