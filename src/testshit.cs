using UnityEngine;

public class testshit : MonoBehaviour
{
    [SerializeField]
    GameObject temp;

    // Update is called once per frame
    void Update()
    {
        // This mirrors the EventSystem's selected object each frame, and it needs an EventSystem
        // on this object.
        temp = this.gameObject.GetComponent<UnityEngine.EventSystems.EventSystem>().currentSelectedGameObject;
    }
}
