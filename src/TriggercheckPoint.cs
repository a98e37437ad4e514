/*
 * On the first Player-tagged entry, sets visited and calls Fastener.instance.CheckKierunek; later
 * entries do nothing.
 */
using UnityEngine;

public class TriggercheckPoint : MonoBehaviour {
    public bool visited = false;

    void Start () {   }

	void OnTriggerEnter (Collider col) {
        if (visited)
            return;

        if (col.tag == "Player") {
            visited = true;
            Fastener.instance.CheckKierunek();
        }
	}
}
