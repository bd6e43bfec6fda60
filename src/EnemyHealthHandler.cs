using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealthHandler : MonoBehaviour
{

    public float Health;
    bool EnemyAlive = true;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Player1")
        {
            print(other.gameObject.name);

        }
    }
    void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.tag == "Player" || other.gameObject.tag == "Player1")
        {

            // Only Player or Player1 collisions deal the fixed 10 damage.
            if (EnemyAlive == true)
            {

                DoDamage(10);
                print("collision");
            }
        }
    }

    public void DoDamage(float damage)
    {
        // EnemyAlive works as a 5-second hit cooldown rather than a life flag. SetEnemyHealth sets
        // it back to true.
        if (!EnemyAlive) return;
        if (EnemyAlive && Health > 0)
        {
            Health -= damage;
            EnemyAlive = false;

            StartCoroutine("SetEnemyHealth");
        }

    }

    IEnumerator SetEnemyHealth()
    {
        yield return new WaitForSeconds(5);
        EnemyAlive = true;
    }
}
