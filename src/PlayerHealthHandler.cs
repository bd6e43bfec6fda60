/*
 * On touching an object tagged Enemy or Enemy1, calls DoDamage(10) on that object's
 * EnemyHealthController and prints its tag.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerHealthHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Enemy"||other.gameObject.tag=="Enemy1") {
			other.gameObject.GetComponent<EnemyHealthController> ().DoDamage (10);

			print (other.gameObject.tag);
		}
	}

}
