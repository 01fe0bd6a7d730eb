using UnityEngine;

public class ParticleManager : SingletonMonoBehaviour<ParticleManager>
{
    [SerializeField] private GameObject _carSparksPrefab = null;

    public static void ShowCarSparks(Collision collision)
    {
        var sparks = Instantiate(instance._carSparksPrefab);
        sparks.transform.position = collision.contacts[0].point;
    }
}
