/*
 * Holds the settings for four enemy stages as inspector fields and looks them up by stage number 1
 * to 4. When GameManager sets up a stage, it reads health, die size and bubble count through
 * GetEnemyData. It reads the name, speech and picture through the other getters.
 */
using UnityEngine;

public class EnemyData : MonoBehaviour
{
    /// <summary>
    /// Each stage has its own group of six fields, so adding a stage means new fields and a new
    /// branch in every getter.
    /// </summary>
    public string roundOne_Name;
    public int roundOne_Health;
    public int roundOne_DiceNumber;
    public int roundOne_BubbleNumber;
    public string roundOne_Speech;
    public Texture roundOne_Tex;

    public string roundTwo_Name;
    public int roundTwo_Health;
    public int roundTwo_DiceNumber;
    public int roundTwo_BubbleNumber;
    public string roundTwo_Speech;
    public Texture roundTwo_Tex;

    public string roundThree_Name;
    public int roundThree_Health;
    public int roundThree_DiceNumber;
    public int roundThree_BubbleNumber;
    public string roundThree_Speech;
    public Texture roundThree_Tex;

    public string roundFour_Name;
    public int roundFour_Health;
    public int roundFour_DiceNumber;
    public int roundFour_BubbleNumber;
    public string roundFour_Speech;
    public Texture roundFour_Tex;

    public string GetEnemyName(int stage)
    {
        if (stage == 1) return roundOne_Name;
        if (stage == 2) return roundTwo_Name;
        if (stage == 3) return roundThree_Name;
        if (stage == 4) return roundFour_Name;
        // Stages outside 1 to 4 give an empty string here and in GetEnemySpeech, and null from
        // GetEnemyTexture.
        return "";
    }

    public string GetEnemySpeech(int stage)
    {
        if (stage == 1) return roundOne_Speech;
        if (stage == 2) return roundTwo_Speech;
        if (stage == 3) return roundThree_Speech;
        if (stage == 4) return roundFour_Speech;
        return "";
    }

    public Texture GetEnemyTexture(int stage)
    {
        if (stage == 1) return roundOne_Tex;
        if (stage == 2) return roundTwo_Tex;
        if (stage == 3) return roundThree_Tex;
        if (stage == 4) return roundFour_Tex;
        return null;
    }

    /// <summary>
    /// The target must equal "Health", "Dice" or "Bubble" exactly, case included. Any other target
    /// or stage returns 0, which GameManager then uses as the health, die size or bubble count.
    /// </summary>
    public int GetEnemyData(string target, int stage)
    {
        if (stage == 1)
        {
            if (target == "Health") return roundOne_Health;
            if (target == "Dice") return roundOne_DiceNumber;
            if (target == "Bubble") return roundOne_BubbleNumber;
        }
        else if (stage == 2)
        {
            if (target == "Health") return roundTwo_Health;
            if (target == "Dice") return roundTwo_DiceNumber;
            if (target == "Bubble") return roundTwo_BubbleNumber;
        }
        else if (stage == 3)
        {
            if (target == "Health") return roundThree_Health;
            if (target == "Dice") return roundThree_DiceNumber;
            if (target == "Bubble") return roundThree_BubbleNumber;
        }
        else if (stage == 4)
        {
            if (target == "Health") return roundFour_Health;
            if (target == "Dice") return roundFour_DiceNumber;
            if (target == "Bubble") return roundFour_BubbleNumber;
        }
        return 0;
    }
}
