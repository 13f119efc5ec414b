/*
 * Plain data for the player's lives, gold and score, changed by other scripts.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public int lifeCount;
    public int gold;
    public int score;
}
