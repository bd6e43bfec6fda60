/*
 * Lowers Health by 10 when a Player or Player1 object collides with it, with a 5-second immunity
 * after each hit. A trigger contact with those tags only logs the other object's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHealthHandler : MonoBehaviour
{

    public float Health;
    bool canTakeDamage = true;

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

            if (canTakeDamage == true)
            {

                DoDamage(10);
                print("collision");
            }
        }
    }

    public void DoDamage(float damage)
    {
        // canTakeDamage is off for 5 seconds after a hit. DamageCooldown sets it back to true.
        if (!canTakeDamage) return;
        if (canTakeDamage && Health > 0)
        {
            // Health can pass zero, e.g. 5 minus 10 gives -5; after that, later hits fail the
            // Health > 0 test and change nothing.
            Health -= damage;
            canTakeDamage = false;

            StartCoroutine("DamageCooldown");
        }

    }

    IEnumerator DamageCooldown()
    {
        yield return new WaitForSeconds(5);
        canTakeDamage = true;
    }
}
