/*
 * A scene singleton, set in Awake, that exposes assignable effect prefabs so other scripts can
 * reach them without a reference.
 */
using UnityEngine;

class PrefabsManager : MonoBehaviour
{
    public GameObject bees;
    public GameObject particleBelka;
    public GameObject butelkaParticle;
    public GameObject waterSplash;
    public GameObject appleTakeParticle;
    public GameObject hitParticle;
    public GameObject szyszkaParticle;
    public GameObject jagodyParticle;
    public static PrefabsManager instance;
    void Awake() { instance = this; }
}
