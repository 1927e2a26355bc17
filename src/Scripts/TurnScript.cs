using System;

using UnityEngine;

[Serializable()]
public class TurnScript : MonoBehaviour
{
    public bool turnRight; //Left = false, Right = true
    public bool botIgnore; //If this turn is ignored for bot driving
    public bool randomBotIgnore; //If the bot should ignore this turn some times more than other times
    public bool botTurnInNextSplit; //Split for the levels with 2 extra-laps
}
