/*
 * Sets touched while a pointer is held down on this UI element and clears it on release, so other
 * code can poll the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireTouch : MonoBehaviour, IPointerDownHandler ,IPointerUpHandler{

    public bool touched;

    public void OnPointerDown (PointerEventData p){
        touched=true;
    }

    public void OnPointerUp (PointerEventData p){
        touched=false;
    }
}
