/*
 * Forwards an Attack call to start the GameManager singleton's attack.
 */
using UnityEngine;

public class AttackListener : MonoBehaviour
{
    public void Attack()
    {
        GameManager.instance.PlayerAttack();
    }
}
