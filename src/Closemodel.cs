/*
 * Each OnMouseTouch swaps which of closeModel and otherModel is active; since isOpen starts false,
 * the first touch shows closeModel.
 */
using UnityEngine;

public class Closemodel : MonoBehaviour
{
    public GameObject closeModel;
    public GameObject otherModel;
    bool isOpen;

	void Start ()
    {

	}
	

	void Update ()
    {

	}
    public void OnMouseTouch()
    {
        if (isOpen)
        {
            closeModel.SetActive(false);
            otherModel.SetActive(true);
             isOpen =false;
        }
        else
        {
            closeModel.SetActive(true);
            otherModel.SetActive(false);
             isOpen =true;
        }
    }
}
