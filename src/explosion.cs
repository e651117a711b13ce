using UnityEngine;

public class explosion : MonoBehaviour {

    /// <summary>
    /// Plays the particle system and removes the object after 5 s.
    /// </summary>
    void Start() {
        ParticleSystem p = GetComponent <ParticleSystem>();
        p.Play();
        Destroy(gameObject, 5.0f);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
