/*
 * Gives any object tagged Enemy1 that enters this trigger a level-scaled Damage value, through its
 * EnemyHealthController.
 */
using UnityEngine;

public class DamageToAi : MonoBehaviour {
    public int Damage;

    private int currentLevel;

    // Use this for initialization
    void Start()
    {
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // Levels 1 to 3 subtract 5 per level from the Inspector value (level 2: 50 becomes 40);
        // later levels use a flat 35.
        if (currentLevel <= 3){
            Damage -= currentLevel*5;
        } else {
            Damage = 35;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy1")
        {
            other.gameObject.GetComponent<EnemyHealthController>().DoDamage(Damage);
        }
    }
}
