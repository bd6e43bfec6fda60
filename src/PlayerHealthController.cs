/*
 * Tracks player health and its fill bar. DoDamage then blocks hits for three seconds through
 * DamageCooldown. At zero or below it triggers GameOverAD and deactivates the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PlayerHealthController : MonoBehaviour {

	public float Health;
	public int TotalHealth=150;
	public Image HealthImage;
	bool canTakeDamage=true;
	void Start () {
	}
	

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Enemy1") {
		}
	}
	public void DoDamage(float damage)
	{
		if (!canTakeDamage)
			return;
		
		if (canTakeDamage&&Health > 0) {

			// The bar drops by the damage's share of TotalHealth; for example, 30 damage with
			// TotalHealth 150 lowers fillAmount by 0.2.
			HealthImage.fillAmount -= (damage / TotalHealth);
			Health -= damage;
			canTakeDamage = false;
			StartCoroutine ("DamageCooldown");
		}

		if (Health <= 0) {
			FindObjectOfType<GamePlayScript>().GameOverAD();
			gameObject.SetActive(false);
		}
	}

	IEnumerator DamageCooldown()
	{
		yield return new WaitForSeconds(3f);
		canTakeDamage = true ;
	}

}
