/*
 * Holds an enemy's health, deals contact damage to the player, and on death updates the kill
 * counters kept as statics on GamePlayScript. A kill shows a particle, refreshes the
 * "killed/target" label, and calls CupDown once the count equals the target, which starts the
 * level-complete flow. Hits are rate-limited by a flag that a coroutine resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthController : MonoBehaviour {

    public float Health;
    public int Damage;
    public Image HealthImage;

    public int TotalHealth = 100;
    private int currentLevel;
    private bool canTakeDamage = true;

    // Use this for initialization
    void Start () {
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // Overwrites any Inspector value, so every enemy deals 10 to the player.
        Damage = 10;
        print("CurrentLevel" + currentLevel + "" + Damage + "Enemy can damage");

    }

    void OnCollisionEnter (Collision other) {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerHealthController>().DoDamage(Damage);
        }
    }

    public void DoDamage(float damage)
    {
        // After a hit, further hits are ignored until DamageCooldown sets the flag again 10 seconds
        // later.
        if (!canTakeDamage) return;
        if (canTakeDamage&&Health > 0)
        {
            // The bar drops by the fraction of TotalHealth removed: 25 damage with TotalHealth 100
            // lowers fillAmount by 0.25.
            HealthImage.fillAmount -= damage/TotalHealth;
            Health -= damage;
            canTakeDamage = false;

            StartCoroutine("DamageCooldown");
        }
        // Reached after a hit; Health can go below zero, e.g. 5 minus 10 gives -5, which still
        // counts as a kill.
        if (Health <= 0)
        {
            
            gameObject.SetActive(false);

            FindObjectOfType<GamePlayScript>().EnemyKilledParticle(transform.position);
            GamePlayScript.Killed_Enemy += 1;
            // The arena handler is optional; the counter is only bumped when an instance exists.
            if (TCS_ArenaHandler.Instance)
                TCS_ArenaHandler.Instance.diedAICars++;
            FindObjectOfType<GamePlayScript>().enemiesLeftLabel.text = GamePlayScript.Killed_Enemy.ToString() + "/" + GamePlayScript.Target_No_Enemy.ToString();
            print(GamePlayScript.Killed_Enemy.ToString() + "/" + GamePlayScript.Target_No_Enemy.ToString());
            // Equality means the cup is triggered only on the kill that reaches the target.
            if (GamePlayScript.Killed_Enemy == GamePlayScript.Target_No_Enemy)
            {
                FindObjectOfType<GamePlayScript>().CupDown();
            }

        }
    }

    IEnumerator DamageCooldown()
    {
        yield return new WaitForSeconds(10);
        canTakeDamage = true;
    }
}
