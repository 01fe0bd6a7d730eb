using UnityEngine;

public class Collectible : MonoBehaviour
{
    public enum Type
    {
        Gold,
    }

    public Type type;
    public int amount = 1;

    public void NotifyCollect()
    {
        Destroy(gameObject);
    }
}
