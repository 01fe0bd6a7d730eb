// Stand-in for the NGUI UI kit: moves the parent scroll view so the child nearest its centre is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public void Recenter()
    {
        UIScrollView scrollView = null;
        for (Transform t = transform; t != null && scrollView == null; t = t.parent)
        {
            scrollView = t.GetComponent<UIScrollView>();
        }
        if (scrollView == null)
        {
            return;
        }

        // x of this transform's origin in the scroll view's parent space
        float origin = scrollView.transform.localPosition.x;
        for (Transform t = transform; t != scrollView.transform; t = t.parent)
        {
            origin += t.localPosition.x;
        }

        Transform closest = null;
        float closestX = 0f;
        foreach (Transform child in transform)
        {
            float x = origin + child.localPosition.x;
            if (child.gameObject.activeSelf && (closest == null || Mathf.Abs(x) < Mathf.Abs(closestX)))
            {
                closest = child;
                closestX = x;
            }
        }

        if (closest != null)
        {
            Vector3 position = scrollView.transform.localPosition;
            scrollView.transform.localPosition = new Vector3(position.x - closestX, position.y, position.z);
        }
    }
}
