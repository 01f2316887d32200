/*
 * Lets a hit slow the linked animatronic by setting a negative speed bonus and a time-speed bonus
 * of 0.2 on it.
 */
using UnityEngine;

public class MonsterCollision : MonoBehaviour
{
    public Animatronic animatronic;

    private void Start()
    {

    }

    public void StopMonster()
    {
        animatronic.bonusMonsterSpeed = -1.5f;
        animatronic.bonusTimeSpeed = .2f;
    }
}
