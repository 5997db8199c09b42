/*
 * Logs this object's world position in each frame where the left mouse button is released; OnClick
 * and OnMouseUp have empty bodies.
 */
using UnityEngine;
using DG.Tweening;
public class CenterOnObject : MonoBehaviour {

    public UIScrollView dragPanel;

    void OnClick()
    {
     
    }

    // Update is called once per frame
    void Update () {
	if (Input.GetMouseButtonUp(0))
        {
            print(  "pos " + transform.position);    
        }
    }

    void OnMouseUp()
    {
       
    }

}
