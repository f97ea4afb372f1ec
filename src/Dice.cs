/*
 * Dice components that roll a face value from 1 up to 4, 6 or 20 and lower it with a floor of 0;
 * the abstract base holds the value and declares both steps.
 */
using UnityEngine;

public class D20Dice : Dice
{
    protected override void RollDice()
    {
        // The integer Random.Range excludes the upper bound, so 21 gives 1 to 20.
        faceValue = Random.Range(1, 21);
    }
    protected override void SubtractFaceValue(int value)
    {
        faceValue -= value;
        // Subtracting 5 from 3 gives -2, which is clamped to 0.
        if (faceValue < 0)
        {
            faceValue = 0;
        }
    }
}

public class D4Dice : Dice
{
    protected override void RollDice()
    {
        faceValue = Random.Range(1, 5);
    }
    protected override void SubtractFaceValue(int value)
    {
        faceValue -= value;
        if (faceValue < 0)
        {
            faceValue = 0;
        }
    }
}

public class D6Dice : Dice
{

    protected override void RollDice()
    {
        faceValue = Random.Range(1, 7);
    }
    protected override void SubtractFaceValue(int value)
    {
        faceValue -= value;
        if (faceValue < 0)
        {
            faceValue = 0;
        }
    }
}

public abstract class Dice : MonoBehaviour
{
    protected int faceValue { get; set; }
    protected abstract void RollDice();
    protected abstract void SubtractFaceValue(int value);
}
