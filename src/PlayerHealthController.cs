using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PlayerHealthController : MonoBehaviour {

	public float Health;
	public int TotalHealth=150;
	public Image HealthImage;
	bool PlayerAlive=true;
	void Start () {
	}
	

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Enemy1") {
		}
	}
	/// <summary>
	/// After a hit, further damage is ignored for 3 seconds. WaitForSeconds uses scaled time, so a
	/// pause extends that window. Example: damage 10 with TotalHealth 150 lowers the fill by about
	/// 0.067.
	/// </summary>
	public void DoDamage(float damage)
	{
		if (!PlayerAlive)
			return;
		
		if (PlayerAlive&&Health > 0) {

			HealthImage.fillAmount -= (damage / TotalHealth);
			Health -= damage;
			PlayerAlive = false;
			StartCoroutine ("SetPlayerHealth");
		}

		if (Health <= 0) {
			FindObjectOfType<GamePlayScript>().GameOverAD();
			gameObject.SetActive(false);
		}
	}

	IEnumerator SetPlayerHealth()
	{
		yield return new WaitForSeconds(3f);
		PlayerAlive = true ;
	}

}
